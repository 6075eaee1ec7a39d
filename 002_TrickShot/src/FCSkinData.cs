/*
 * Skin asset that adds an unlocking type, a mesh, an optional display name and an optional special
 * event to the base skin data. VIP skins take their unlocked state straight from the VIP manager's
 * current flag, while every other type uses the base rule. The status is refreshed when the asset
 * is enabled, but only in play mode.
 */
using TORDATRA.BrariDex;
using UnityEngine;

[CreateAssetMenu(fileName = "FCSkin", menuName = "FlipCity/Skin", order = 1)]
public class FCSkinData : TORDATRA.BrariDex.SkinData
{
    public const string CATEGORY_CHARACTER = "Character";
    public const string CATEGORY_MOTORBIKE = "Motorbike";
    public const string CATEGORY_ACCESSORY = "Accessory";

    #region Exposed Fields

    public SkinUnlockingType skinUnlockingType;

    public GameObject mesh;

    [SerializeField] private string _skinName;

    [SerializeField] private SpecialEvent _specialEvent;
    #endregion

    #region Public Properties
    public bool isSpecialEvent {
        get {
            return _specialEvent != null;
        }
    }

    /// <summary>
    /// Needs a special event assigned; check isSpecialEvent before reading it.
    /// </summary>
    public string specialEventId {
        get {
            return _specialEvent.id;
        }
    }

    public string specialEventName {
        get {
            return _specialEvent.name;
        }
    }

    /// <summary>
    /// Falls back to the asset id when no name is set, so an empty _skinName returns id.
    /// </summary>
    public string skinName {
        get {
            if (!string.IsNullOrEmpty(_skinName)) {
                return _skinName;
            }
            return id;
        }
    }
    #endregion

    #region Public Methods
    public override void Apply(Renderer renderer) {
    }

    #endregion
    protected override void OnEnable() {
        // Outside play mode nothing is recomputed, so editing assets in the editor leaves the
        // unlocked status alone.
        if(Application.isPlaying) {
            UpdateUnlockedStatus();
        }
    }

    public override void UpdateUnlockedStatus() {
        if (skinUnlockingType == SkinUnlockingType.VIP) {
            UpdateVIPUnlockedStatus(VIPManager.instance.isVIP);
        }
        else {
            base.UpdateUnlockedStatus();
        }
    }

    void UpdateVIPUnlockedStatus(bool vip)
    {
        isUnlocked = vip;
    }

}
