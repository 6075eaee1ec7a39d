/*
 * Unlocks a mode as soon as any one of the listed skins is unlocked, whether that is already true
 * on enable or happens later. Its condition text either uses an override string or lists the skin
 * names joined in plain English.
 */
using System.Collections.Generic;
using UnityEngine;
using TORDATRA.BrariDex;

public class GameModeUnlockWithSkin : GameModeUnlockable
{
    [SerializeField] private List<SkinData> skins = default;
    [SerializeField] private string overrideUnlockConditionSkinsName = default;

    public override string unlockCondition
    {
        get
        {
            string condition;
            // A non-empty override replaces the whole list of names, but it still sits inside the
            // same sentence.
            if (!string.IsNullOrEmpty(overrideUnlockConditionSkinsName))
            {
                condition = overrideUnlockConditionSkinsName;
            }
            else
            {
                condition = "";
                // The joining works like this: three skins A, B and C give "A, B or C", two give
                // "A or B", one gives "A", and an empty list gives an empty name.
                for (int i = 0; i < skins.Count; i++)
                {
                    condition += skins[i].name;
                    // Items before the second-last one get a comma, and the second-last one gets "
                    // or ". The last item gets nothing.
                    if (i < skins.Count - 2)
                    {
                        condition += ", ";
                    }
                    else if (i < skins.Count - 1)
                    {
                        condition += " or ";
                    }
                }
            }

            return $"Unlock {condition} to play {modeName} mode";
        }
    }

    protected override void OnAwake()
    {
        SkinManager.onSkinUnlocked += OnSkinUnlocked;
    }

    protected override bool CheckIfUnlocked()
    {
        // Having one unlocked skin is enough; the list is not treated as requiring all of them.
        foreach (SkinData skin in skins)
        {
            if (skin.isUnlocked)
            {
                return true;
            }
        }

        return false;
    }

    void OnDestroy()
    {
        SkinManager.onSkinUnlocked -= OnSkinUnlocked;
    }

    void OnSkinUnlocked(SkinData unlockedSkin, bool isGatcha)
    {
        // Skins outside the list are ignored, and so is any skin once the mode is unlocked.
        if (skins.Contains(unlockedSkin) && !isUnlocked)
        {
            Unlock();
        }
    }
}
