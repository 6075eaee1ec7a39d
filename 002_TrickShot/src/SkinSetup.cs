/*
 * Passes each applied skin to every SkinSetupElement below this object, inactive ones included,
 * all gathered once in Awake.
 */
using UnityEngine;

public class SkinSetup : SkinEffect
{
    SkinSetupElement[] elements;

    void Awake()
    {
        elements = transform.GetComponentsInChildren<SkinSetupElement>(true);
    }

    protected override void Apply(FCSkinData skin)
    {
        foreach (var element in elements) {
            element.Apply(skin);
        }
    }

}
