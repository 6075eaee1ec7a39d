/*
 * Gacha button that unlocks a skin when pressed and shows it in GachaPopup. A PlayerPrefs counter,
 * raised on every press, lets the first and second presses draw from two inspector-set lists when
 * _forceFirstSkinRewards is on. Later presses, or every press when that flag is off, use
 * SkinManager's random unlock for _poolName. The price label is read from SkinManager at Awake and
 * after each successful unlock. OnVisibilityUpdated drives the canvas alpha and the Idle/Bump
 * animator triggers.
 */
using UnityEngine;
using TMPro;

using TORDATRA.BrariDex;

public class FCGachaButton : GachaButton<FCGachaPopup>
{
    [SerializeField]
    private CanvasGroup _canvasGroup;
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private TextMeshProUGUI _priceTextMeshPro;
    [Header("First rewards gatcha")]
    [SerializeField]
    private bool _forceFirstSkinRewards;
    [SerializeField]
    private System.Collections.Generic.List<SkinData> _firstGatchaSkinPossibilities;
    [SerializeField]
    private System.Collections.Generic.List<SkinData> _secondGatchaSkinPossibilities;

    /// <summary>
    /// PlayerPrefs key counting presses across sessions; a value of 0 means the next press is the
    /// first.
    /// </summary>
    private const string INITIAL_GACHA_STEPS = "INITIAL_GATCHA_STEPS";

    protected override void Awake()
    {
        base.Awake();

        UpdatePrice();

        // Seeds the counter only on a fresh install, so an existing count carries over between
        // launches.
        if (!PlayerPrefs.HasKey(INITIAL_GACHA_STEPS))
        {
            PlayerPrefs.SetInt(INITIAL_GACHA_STEPS, 0);
        }
    }

    protected override void OnPressed()
    {
        SkinData unlockedSkin;

        // Step 0 draws from the first list and step 1 from the second; any higher step falls
        // through to the regular pool.
        if (_forceFirstSkinRewards)
        {
            if (PlayerPrefs.GetInt(INITIAL_GACHA_STEPS) == 0)
            {
                unlockedSkin = GetFirstGatchaSkin();
            }
            else if (PlayerPrefs.GetInt(INITIAL_GACHA_STEPS) == 1)
            {
                unlockedSkin = GetSecondGatchaSkin();
            }
            else
            {
                unlockedSkin = GetRegularGatchaSkin();
            }
        }
        else
        {
            unlockedSkin = GetRegularGatchaSkin();
        }


        // The counter rises on every press, including when the forced lists are off or no skin
        // came back.
        PlayerPrefs.SetInt(INITIAL_GACHA_STEPS, PlayerPrefs.GetInt(INITIAL_GACHA_STEPS, 0) + 1);

        // Logs the count after the increment, so the first press reports "1th time".
        AnalyticsManager.LogDesignEvent("Unlock Random Skin", string.Format("{0}th time", PlayerPrefs.GetInt(INITIAL_GACHA_STEPS)));

        UpdateVisibility();

        // A null result skips both the popup and the price refresh.
        if (unlockedSkin != null)
        {
            var popup = PopupView.GetPopup<GachaPopup>();
            popup.SetParameters(unlockedSkin);
            PopupView.ShowPopup<GachaPopup>();
            UpdatePrice();
        }
    }

    private void UpdatePrice()
    {
        if (_priceTextMeshPro != null)
        {
            _priceTextMeshPro.text = SingletonMB<SkinManager>.instance.GetSkinPoolPrice(_poolName).ToString();
        }
    }

    private SkinData GetFirstGatchaSkin()
    {
        // Draws a random index; if that skin is already unlocked it is removed from the list and
        // another draw is made, so the list shrinks toward skins still locked.
        int index = Random.Range(0, _firstGatchaSkinPossibilities.Count);

        while (SkinManager.IsSkinUnlockedInSave(_firstGatchaSkinPossibilities[index]))
        {
            _firstGatchaSkinPossibilities.RemoveAt(index);
            // Returns null once every entry has been removed.
            if (_firstGatchaSkinPossibilities.Count <= 0)
            {
                Debug.Log("Error, not enough first gatcha skins.");

                return null;
            }
            index = Random.Range(0, _firstGatchaSkinPossibilities.Count);
        }


        // Unlocks the chosen skin before returning it, so the caller only displays the result.
        SingletonMB<SkinManager>.instance.UnlockSkin(_firstGatchaSkinPossibilities[index]);
        
        return _firstGatchaSkinPossibilities[index];
    }

    private SkinData GetSecondGatchaSkin()
    {
        // Same draw, remove and retry loop as for the first list, here on the second list.
        int index = Random.Range(0, _secondGatchaSkinPossibilities.Count);

        while (SkinManager.IsSkinUnlockedInSave(_secondGatchaSkinPossibilities[index]))
        {
            _secondGatchaSkinPossibilities.RemoveAt(index);
            if (_secondGatchaSkinPossibilities.Count <= 0)
            {
                Debug.Log("Error, not enough second gatcha skins.");
                return null;
            }
            index = Random.Range(0, _secondGatchaSkinPossibilities.Count);
        }
       
        SingletonMB<SkinManager>.instance.UnlockSkin(_secondGatchaSkinPossibilities[index]);
        return _secondGatchaSkinPossibilities[index];
    }

    private SkinData GetRegularGatchaSkin()
    {
        return SingletonMB<SkinManager>.instance.UnlockRandomSkin(_poolName);
    }

    protected override void OnVisibilityUpdated(bool isAvailable)
    {
        _canvasGroup.alpha = isAvailable ? 0.0f : 0.5f;

        // Triggers change only while the animator is active and enabled. Bump is set when the
        // button is available and Idle otherwise, and the opposite trigger is reset so a stale one
        // does not fire later.
        if (_animator.isActiveAndEnabled)
        {
            if (!isAvailable)
            {
                _animator.SetTrigger("Idle");
                _animator.ResetTrigger("Bump");
            }
            else
            {
                _animator.ResetTrigger("Idle");
                _animator.SetTrigger("Bump");
            }
        }
    }
}
