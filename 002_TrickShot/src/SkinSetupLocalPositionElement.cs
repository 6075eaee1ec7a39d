/*
 * Copies a local position from the skin's mesh. It takes the mesh child named like this object's
 * parent, or the mesh root when the parent holds SkinSetup, then that child's child named like
 * this object.
 */
using UnityEngine;

public class SkinSetupLocalPositionElement : SkinSetupElement
{
    public override void Apply(FCSkinData skin)
    {
        
        var bodyPartParent = skin.mesh.transform.Find(transform.parent.name);
        if (transform.parent.GetComponent<SkinSetup>() != null) {
            bodyPartParent = skin.mesh.transform;
        }
        if (bodyPartParent == null) {
            return;
        }

        // If either lookup fails, the position stays as it was.
        var bodyPart = bodyPartParent.Find(name);
        if (bodyPart == null) {
            return;
        }
        transform.localPosition = bodyPart.localPosition;
    }
}
