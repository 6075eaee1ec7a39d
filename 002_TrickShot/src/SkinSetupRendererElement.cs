/*
 * Replaces this renderer's mesh and materials with those of the same-named object in the skin's
 * mesh, and leaves them alone when there is none.
 */
using UnityEngine;
using System.Linq;

[RequireComponent(typeof(Renderer))]
public class SkinSetupRendererElement : SkinSetupElement
{
    MeshRenderer _renderer;
    MeshRenderer renderer {
        get {
            if (_renderer == null) {
                _renderer = GetComponent<MeshRenderer>();
            }
            return _renderer;
        }
    }

    public override void Apply(FCSkinData skin)
    {
        string name = renderer.name;
        // Transform.Find with a plain name searches only direct children of the mesh root.
        var childFromMesh = skin.mesh.transform.Find(name);
        if (childFromMesh != null) {
            renderer.GetComponent<MeshFilter>().mesh = childFromMesh.GetComponent<MeshFilter>().sharedMesh;
            // ToArray assigns a copy of the skin's shared material array.
            renderer.materials = childFromMesh.GetComponent<MeshRenderer>().sharedMaterials.ToArray();
        }
    }


}
