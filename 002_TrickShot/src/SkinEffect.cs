/*
 * Base for components that react to skins in one category. Start applies the currently selected
 * skin, subscribes to later selections, then calls OnStart. Subclasses implement Apply.
 */
using UnityEngine;
using TORDATRA.BrariDex;

public abstract class SkinEffect : MonoBehaviour
{
    [SerializeField]
    string skinCategory;

    void Start()
    {
        ApplySkin(SkinManager.instance.GetSelectedSkin(skinCategory), skinCategory);
        SkinManager.onSkinSelected += ApplySkin;
        OnStart();
    }

    protected virtual void OnStart()
    {

    }

    void OnDestroy()
    {
        SkinManager.onSkinSelected -= ApplySkin;
    }

    void ApplySkin(SkinData skin, string skinCategory)
    {
        // Selections in other categories are ignored.
        if (skinCategory != this.skinCategory) {
            return;
        }
        // The `as` cast passes null when the skin is not an FCSkinData.
        Apply(skin as FCSkinData);
    }

    protected abstract void Apply(FCSkinData skin);
}
