/*
 * Screen offered after a failed run. Its one main button revives the player or, from the fourth
 * display on, skips the level. A static display counter picks the mode on each display and is
 * reset when GameManager raises OnLevelComplete. Setting the mode also swaps the button label and
 * the analytics key of the rewarded button. During the countdown a timer image fills in real time,
 * and No Thanks appears after noThanksAppearTime. A GameAnalytics command-center value can
 * override that delay.
 */
using DG.Tweening;
using GameAnalyticsSDK;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ReviveScreen : UIScreen
{
    private const string CONTINUE_BUTTON_TEXT = "CONTINUE";
    private const string SKIP_BUTTON_TEXT = "SKIP";

    private const string CONTINUE_ANALYTICS_KEY = "Revive";
    private const string SKIP_ANALYTICS_KEY = "SkipLevel";

    private const string NO_THANKS_APPEAR_TIME_CONFIG_KEY = "NoThanksTime";

    private enum Mode
    {
        Continue,
        Skip
    }

    private Mode _currentMode;

    /// <summary>
    /// Every assignment also rewrites the label and analytics key, so those stay in step with the
    /// mode.
    /// </summary>
    private Mode currentMode
    {
        get { return _currentMode; }
        set
        {
            _currentMode = value;
            continueLbl.text = value == Mode.Continue ? CONTINUE_BUTTON_TEXT : SKIP_BUTTON_TEXT;
            continueButtons.GetComponent<RewardedLockedButton>().rewardedAnalyticsKey = value == Mode.Continue ? CONTINUE_ANALYTICS_KEY : SKIP_ANALYTICS_KEY;
        }
    }

    private const int TIMES_BEFORE_SKIP_BUTTON = 4;

    public Text titleLbl;
    public System.Collections.Generic.List<string> titles;
    public GameObject continueButtons;
    public Text continueLbl;
    public GameObject noThanksButton;
    public Image continueTimer;
    public float continueCountdownTime = 1f;
    public float noThanksAppearTime = 1f;

    /// <summary>
    /// Static, so the count carries across instances and scene loads until ResetNbDisplays runs.
    /// </summary>
    private static int nbDisplays;
    public static bool forceSkip;

    protected override void OnAwake()
    {
        SceneManager.sceneLoaded += SceneManager_sceneLoaded;
        // Runs whenever GameAnalytics reports new command-center values, which may change the No
        // Thanks delay.
        GameAnalytics.OnCommandCenterUpdatedEvent += UpdateNoThanksAppearTime;
    }

    private void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // The level-complete reset is hooked only when the scene with build index 1 loads.
        if (scene.buildIndex == 1)
            GameManager.instance.OnLevelComplete += ResetNbDisplays;
    }

    public override System.Collections.IEnumerator LaunchAnimation()
    {
        UpdateState();

        titleLbl.text = titles[UnityEngine.Random.Range(0, titles.Count)];
        noThanksButton.SetActive(false);
        continueButtons.SetActive(true);
        // The last display's endless pulse is killed, so each display runs one from the same scale.
        continueButtons.transform.DOKill();
        continueButtons.transform.localScale = Vector3.one;
        continueButtons.transform.DOScale(1.1f, 1f).SetEase(Ease.InBounce).SetLoops(-1, LoopType.Yoyo);

        // Real time rather than scaled time, so the countdown advances while the game is paused.
        float timerStart = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup - timerStart < continueCountdownTime)
        {
            continueTimer.fillAmount = (Time.realtimeSinceStartup - timerStart) / continueCountdownTime;
            // With both times at 1, this check never passes inside the loop, which ends before 1
            // second. The button then appears at the end.
            if (Time.realtimeSinceStartup - timerStart > noThanksAppearTime)
                noThanksButton.SetActive(true);
            yield return null;
        }

        // quit countdown reached 100%
        continueTimer.fillAmount = 1f;
        noThanksButton.SetActive(true);
    }

    private void UpdateState()
    {
        nbDisplays++;

        // Displays 1 to 3 give Continue, and the 4th and later give Skip until the counter resets.
        // forceSkip forces Skip once and is then cleared.
        if (nbDisplays >= TIMES_BEFORE_SKIP_BUTTON || forceSkip)
            currentMode = Mode.Skip;
        else
            currentMode = Mode.Continue;

        forceSkip = false;
    }

    private void ResetNbDisplays()
    {
        nbDisplays = 0;
    }

    public void ReviveButtonClicked()
    {
        // The click acts on whichever mode the last display chose.
        if (currentMode == Mode.Continue)
            GameManager.instance.Revive();
        else
            GameManager.instance.SkipLevel();
    }
    
    /// <summary>
    /// Keeps the current delay when the remote value is missing or not a number; the value is read
    /// with a dot for decimals, whatever the device's language.
    /// </summary>
    private void UpdateNoThanksAppearTime()
    {
        string noThanksAppearTimeStr = GameAnalytics.GetCommandCenterValueAsString(NO_THANKS_APPEAR_TIME_CONFIG_KEY);
        Debug.LogFormat("NoThanksAppearTime value: {0}", noThanksAppearTimeStr);
        float t;
        if (float.TryParse(noThanksAppearTimeStr, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out t))
            noThanksAppearTime = t;
        Debug.LogFormat("NoThanksAppearTime is now: {0}", noThanksAppearTime);
    }
}
