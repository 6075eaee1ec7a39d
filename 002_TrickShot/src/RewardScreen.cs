/*
 * End-of-run reward screen. It counts up caught coins plus bonus, draws a random claim multiplier,
 * and then auto-claims small totals or pops in the claim buttons one by one. A claim hides the
 * buttons while the coin explosion pays out the total, or the total times the multiplier. It then
 * calls UIManager.RunRewardClaimed. A static counter runs in cycles of three displays: it calls
 * TelbetorSdkManager.FetchSquare on the second display, and on the third it logs and restarts the
 * count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class RewardScreen : UIScreen
{
    private const int NB_DISPLAYS_BEFORE_CP_SQUARE = 3;

    /// <summary>
    /// The multiplier fills the placeholder: 4 gives "Claimx4".
    /// </summary>
    private const string CLAIM_X_ANALYTICS_KEY = "Claimx{0}";

    public Text titleLbl;
    public GameObject claimBtn;
    public GameObject claimXBtn;
    private List<GameObject> buttons;

    public Text mainButtonLbl;
    public string mainButtonTextIfReward;
    public string mainButtonTextIfNoReward;

    public Text claimXLbl;

    public Text totalNumber;

    public int autoClaimIfUnder;

    public List<string> titles;

    public CoinExplodeAndGoToTotal coinExplodeAndGoToTotal;

    public AudioClip counterSnd;

    private int total;

    private int _multiplier;
    /// <summary>
    /// Every assignment also rewrites the multiplied button's analytics key.
    /// </summary>
    private int multiplier
    {
        get { return _multiplier; }
        set
        {
            _multiplier = value;
            claimXBtn.GetComponent<RewardedLockedButton>().rewardedAnalyticsKey = string.Format(CLAIM_X_ANALYTICS_KEY, value);
        }
    }

    private static int nbDisplays;
    private static bool squareReady;

    protected override void Awake()
    {
        base.Awake();
        // Order matters: index 0 is the plain claim and index 1 the multiplied claim. With a zero
        // total only the first is popped in.
        buttons = new List<GameObject> { claimBtn, claimXBtn };
        // Once the rewarded multiplied claim pays off, the plain claim button is hidden.
        claimXBtn.GetComponent<RewardedLockedButton>().onRewarded += OnFirstClaimx2Clicked;
    }
    
    private void OnFirstClaimx2Clicked()
    {
        claimBtn.SetActive(false);
    }

    public override IEnumerator LaunchAnimation()
    {
        // Re-enables taps and Animators that the last HideButtons switched off. The buttons are
        // deactivated again just below, before they pop in.
        ShowButtons();

        UpdateCPSquareState();

        titleLbl.text = titles[UnityEngine.Random.Range(0, titles.Count)];
        buttons.ForEach(delegate (GameObject go) { go.SetActive(false); });

        total = GameManager.instance.nbCoinsCaught + GameManager.instance.nbBonus;

        SetupClaimX();

        mainButtonLbl.text = total == 0 ? mainButtonTextIfNoReward : mainButtonTextIfReward;

        yield return StartCoroutine(LaunchTotalLineAnim());

        // With autoClaimIfUnder at 10, a total of 7 claims after 0.1 s of real time and no buttons
        // appear.
        if (total < autoClaimIfUnder)
        {
            yield return new WaitForSecondsRealtime(.1f);
            Claim();
        }
        else
        {
            for (int i = 0; i < buttons.Count; i++)
            {
                if (i > 0 && total == 0)
                    break;

                GameObject button = buttons[i];
                // Starts near zero scale so the OutBack tween pops the button in.
                button.transform.localScale = Vector3.one * .001f;
                button.SetActive(true);
                button.transform.DOScale(1f, .3f).SetEase(Ease.OutBack);
                yield return new WaitForSecondsRealtime(.1f);
            }
        }
    }

    private IEnumerator LaunchTotalLineAnim()
    {
        float animTime = 1f;

        int counter = 0;
        totalNumber.text = counter.ToString();
        while (counter < total)
        {
            // Spreads the count over about animTime seconds. With a total of 300 at 0.016 s per
            // frame, ceil(4.8) = 5 per frame takes about 60 frames. The Min below stops exactly on
            // the total.
            int increment = Mathf.CeilToInt(Time.unscaledDeltaTime * total / animTime);
            increment = Mathf.Min(increment, total - counter);
            counter += increment;

            TORDATRA.BrariDex.SingletonMB<TORDATRA.BrariDex.SoundManager>.instance.PlaySfx(counterSnd);

            totalNumber.text = counter.ToString();
            yield return null;
        }
    }

    private void SetupClaimX()
    {
        float rand = UnityEngine.Random.Range(0f, 1f);
        // Both odds rise linearly as the total goes from 50 to 250. At 150, x8 is 0.3 and x4 is
        // 0.4, so a roll under 0.3 gives 8, under 0.7 gives 4, and anything else gives 2. At 50 or
        // below, a roll of 0.5 or more gives 2.
        float x8Chance = .2f + Mathf.Lerp(0f, .2f, Mathf.InverseLerp(50, 250, total));
        float x4Chance = .3f + Mathf.Lerp(0f, .2f, Mathf.InverseLerp(50, 250, total));
        // The lower threshold yields 8, the next band 4.
        if (rand < x8Chance)
            multiplier = 8;
        else if (rand < x8Chance + x4Chance)
            multiplier = 4;
        else
            multiplier = 2;

        claimXLbl.text = string.Format("CLAIM x{0}", multiplier);
    }

    public void Claim()
    {
        StartCoroutine(Claim_CR(false));
    }

    public void ClaimX2()
    {
        StartCoroutine(Claim_CR(true));
    }

    /// <summary>
    /// x2 selects the multiplied claim, which pays multiplier times total (2, 4 or 8), not always
    /// double.
    /// </summary>
    private IEnumerator Claim_CR(bool x2)
    {
        // Not awaited: the buttons shrink while the coins fly.
        StartCoroutine(HideButtons());

        // A zero total skips the explosion but still reports the claim.
        if (total > 0)
            yield return StartCoroutine(coinExplodeAndGoToTotal.LaunchExplosion(x2 ? total * multiplier : total));

        UIManager.instance.RunRewardClaimed();
    }

    private void ShowButtons()
    {
        foreach (var buttonGO in buttons)
        {
            buttonGO.SetActive(true);
            buttonGO.GetComponent<Button>().interactable = true;
            if (buttonGO.GetComponent<Animator>() != null)
                buttonGO.GetComponent<Animator>().enabled = true;
        }
    }

    private IEnumerator HideButtons()
    {
        // Every button stops taking taps at once, so no second claim starts while they hide.
        buttons.ForEach(delegate (GameObject go) { go.GetComponent<Button>().interactable = false; });
        foreach (var buttonGO in buttons)
        {
            // Only visible buttons are animated, each 0.1 s after the previous one.
            if (buttonGO.activeSelf)
            {
                buttonGO.GetComponent<Button>().interactable = false;
                if (buttonGO.GetComponent<Animator>() != null)
                    buttonGO.GetComponent<Animator>().enabled = false;
                buttonGO.transform.DOScale(.0001f, .2f).SetEase(Ease.InBack);
                yield return new WaitForSeconds(.1f);
            }
        }
    }

    private static void UpdateCPSquareState()
    {
        nbDisplays++;

        // Count 2 fetches. Count 3 logs and resets to 0, so the fourth display counts as 1 again.
        if (nbDisplays == NB_DISPLAYS_BEFORE_CP_SQUARE - 1)
        {
            squareReady = false;
            UnityEngine.Debug.Log("FetchSquare");
            TORDATRA.BrariDex.TelbetorSdkManager.instance.FetchSquare();
        }
        else if (nbDisplays >= NB_DISPLAYS_BEFORE_CP_SQUARE)
        {
            UnityEngine.Debug.Log("ShowSquare");
            nbDisplays = 0;
        }
    }
}
