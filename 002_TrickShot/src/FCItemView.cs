/*
 * Shows one skin tile and routes taps on it by the skin's unlocking type. Init resets the tile to
 * its plain colours and hidden markers, then tints it and shows one marker for VIP, social or
 * daily-gift skins. A tap on a Normal skin goes to the base handler. A tap on a special skin
 * selects it if it is unlocked. If it is locked, the tap opens a subscription or gift popup, or,
 * for social skins, stores the skin and opens the network's page. When the app resumes or regains
 * focus, the stored skin is unlocked and cleared.
 */
using UnityEngine;
using UnityEngine.UI;

public class FCItemView : TORDATRA.BrariDex.SkinItemView
{
    #region Serialized Fields

    [SerializeField] private Image _lockBG;
    [SerializeField] private Image _unlockBG;
    [SerializeField] private Image _icon;
    [SerializeField] private Image _maskIcon;

    /// <summary>
    /// Each special type pairs a tint with a marker object; VIP uses its text label as the marker.
    /// </summary>
    [SerializeField] private Color _vipColor;
    [SerializeField] private Text _vipLbl;

    [SerializeField] private Color _facebookColor;
    [SerializeField] private GameObject _facebookIcon;

    [SerializeField] private Color _twitterColor;
    [SerializeField] private GameObject _twitterIcon;

    [SerializeField] private Color _instagramColor;
    [SerializeField] private GameObject _instagramIcon;

    [SerializeField] private Color _dailyGiftColor;
    [SerializeField] private GameObject _dailyGiftIcon;

    #endregion

    private Color _lockColor;
    private Color _unlockColor;

    /// <summary>
    /// Keeps the tile's own background colours, which Init puts back before a special tint.
    /// </summary>
    protected override void Awake() {
        _lockColor = _lockBG.color;
        _unlockColor = _unlockBG.color;
        base.Awake();
    }

    #region Public Methods

    public override void Init(TORDATRA.BrariDex.SkinData skinData) {
        base.Init(skinData);

        _maskIcon.sprite = skinData.sprite;
        _icon.sprite = skinData.sprite;

        // All special markers and tints are cleared first because views may be reused for another
        // skin.
        _lockBG.color = _lockColor;
        _unlockBG.color = _unlockColor;
        _vipLbl.gameObject.SetActive(false);
        _facebookIcon.SetActive(false);
        _twitterIcon.SetActive(false);
        _instagramIcon.SetActive(false);
        _dailyGiftIcon.SetActive(false);

        // Skins given to this view must be FCSkinData assets, because the cast result is read
        // directly.
        FCSkinData fcSkinData = skinData as FCSkinData;
        // Normal skins fall to the default case and keep the plain colours and hidden markers set
        // above.
        switch (fcSkinData.skinUnlockingType) {
            case SkinUnlockingType.VIP: InitVIP(); break;
            case SkinUnlockingType.Facebook: InitFacebook(); break;
            case SkinUnlockingType.Twitter: InitTwitter(); break;
            case SkinUnlockingType.Instagram: InitInstagram(); break;
            case SkinUnlockingType.DailyGift: InitDailyGift(); break;
            default: break;
        }
    }
    #endregion

    #region Private Methods

    private void InitVIP() {
        InitSpecialColorAndIcon(_vipColor, _vipLbl.gameObject, true);
    }

    private void InitFacebook() {
        InitSpecialColorAndIcon(_facebookColor, _facebookIcon, false);
    }

    private void InitTwitter() {
        InitSpecialColorAndIcon(_twitterColor, _twitterIcon, false);
    }

    private void InitInstagram() {
        InitSpecialColorAndIcon(_instagramColor, _instagramIcon, false);
    }

    private void InitDailyGift() {
        InitSpecialColorAndIcon(_dailyGiftColor, _dailyGiftIcon, true);
    }

    /// <summary>
    /// Tints the locked background and shows the marker. VIP and daily-gift skins pass true, so the
    /// unlocked tile keeps the tint too. Social skins pass false, so once unlocked the tile shows
    /// its plain unlocked colour.
    /// </summary>
    private void InitSpecialColorAndIcon(Color color, GameObject icon, bool colorUnlockedToo) {
        _lockBG.color = color;
        if (colorUnlockedToo) {
            _unlockBG.color = color;
        }
        icon.gameObject.SetActive(true);
    }

    /// <summary>
    /// Normal skins use the base click handling. Each special type selects the skin when it is
    /// unlocked and otherwise starts its own unlock route. Other types do nothing.
    /// </summary>
    protected override void OnClick() {
        FCSkinData fcSkinData = data as FCSkinData;
        switch (fcSkinData.skinUnlockingType) {
            case SkinUnlockingType.Normal: base.OnClick(); break;
            case SkinUnlockingType.VIP: OnClickVIP(); break;
            case SkinUnlockingType.Facebook: OnClickFacebook(); break;
            case SkinUnlockingType.Twitter: OnClickTwitter(); break;
            case SkinUnlockingType.Instagram: OnClickInstagram(); break;
            case SkinUnlockingType.DailyGift: OnClickDailyGift(); break;
            default: break;
        }
    }
    
    private void OnClickVIP() {
        if (data.isUnlocked) {
            TORDATRA.BrariDex.SkinManager.instance.SetSelectedSkin(data);
        }
        else {
            TORDATRA.BrariDex.PopupView.ShowPopup<SubscriptionPopup>(false, false);
        }
    }

    private void OnClickFacebook() {
        if (data.isUnlocked) {
            TORDATRA.BrariDex.SkinManager.instance.SetSelectedSkin(data);
        }
        else {
            // The skin is recorded before the page opens, because returning to the app from the
            // page is what triggers the unlock in OnApplicationPause or OnApplicationFocus.
            UnlockSkinOnComeBack(data);
            TORDATRA.BrariDex.ViralityManager.instance.OpenFacebookPage();
        }
    }

    private void OnClickTwitter() {
        if (data.isUnlocked) {
            TORDATRA.BrariDex.SkinManager.instance.SetSelectedSkin(data);
        }
        else {
            UnlockSkinOnComeBack(data);
            TORDATRA.BrariDex.ViralityManager.instance.OpenTwitterPage();
        }
    }

    private void OnClickInstagram() {
        if (data.isUnlocked) {
            TORDATRA.BrariDex.SkinManager.instance.SetSelectedSkin(data);
        }
        else {
            UnlockSkinOnComeBack(data);
            TORDATRA.BrariDex.ViralityManager.instance.OpenInstagramPage();
        }
    }

    private void OnClickDailyGift() {
        if (data.isUnlocked) {
            TORDATRA.BrariDex.SkinManager.instance.SetSelectedSkin(data);
        }
        else {
            TORDATRA.BrariDex.PopupView.ShowPopup<TORDATRA.BrariDex.DailyGiftPopup>(true, false);
        }
    }

    /// <summary>
    /// Holds at most one pending skin for this view, and a later social tap replaces it. Null means
    /// nothing is pending.
    /// </summary>
    private TORDATRA.BrariDex.SkinData skinToUnlockOnComeBack;
    private void UnlockSkinOnComeBack(TORDATRA.BrariDex.SkinData data) {
        skinToUnlockOnComeBack = data;
    }

    /// <summary>
    /// Unity calls this with false when the app resumes. Clearing the field after unlocking stops
    /// OnApplicationFocus, which can fire on the same return, from unlocking the skin a second
    /// time.
    /// </summary>
    private void OnApplicationPause(bool pause) {
        if (!pause && skinToUnlockOnComeBack != null) {
            TORDATRA.BrariDex.SkinManager.instance.UnlockSkin(skinToUnlockOnComeBack, true);
            skinToUnlockOnComeBack = null;
        }
    }

    /// <summary>
    /// Same unlock as on resume, triggered when focus returns; whichever of the two callbacks runs
    /// first does the unlock.
    /// </summary>
    private void OnApplicationFocus(bool focus) {
        if (focus && skinToUnlockOnComeBack != null) {
            TORDATRA.BrariDex.SkinManager.instance.UnlockSkin(skinToUnlockOnComeBack, true);
            skinToUnlockOnComeBack = null;
        }
    }
    #endregion
}
