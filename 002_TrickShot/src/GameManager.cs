using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using TORDATRA.BrariDex;
using TrickShot;

/// <summary>
/// Runs a level of TrickShot: the start screen, the run from the intro's jump, death and revive,
/// the finish line, and the screens after the run.
/// </summary>
public class GameManager : MonoSingleton<GameManager>
{
    /// <summary>
    /// Static, so analytics are initialised once per session, not at each level load.
    /// </summary>
    public static bool hasInitializedGA;

    public Gymnast gymnast;

    public int nbCoinsCaught;
    public int nbBonus;
    public bool finished;

    // EVENTS

    public Action OnCoinCaught;
    public Action OnDie;
    public Action OnLevelComplete;

    /// <summary>
    /// True while the gymnast is in the level: from the start or a revive until a fall or the
    /// finish line.
    /// </summary>
    private bool playing;
    /// <summary>
    /// The last bar the gymnast held, where a revive puts it back; null until the first grab.
    /// </summary>
    private Bar lastBar;

    void Awake()
    {
        if (!hasInitializedGA)
        {
            AnalyticsManager.Initialize();
            hasInitializedGA = true;
        }
    }

    void Start()
    {
        gymnast.OnAttach += OnGymnastAttach;
        BonusManager.instance.OnBonusTriggered += OnBonusTriggered;
        TSGameMode.onGameOver += OnGameOver;

        // UIManager shows no screen from its Awake; each level load begins on the start screen.
        UIManager.instance.ShowScreen(UIManager.Screen.Start);
    }

    /// <summary>
    /// Called when the intro's jump completes: the gymnast takes the biker's place and the run
    /// begins.
    /// </summary>
    public void StartGame()
    {
        gymnast.transform.position = GameModeIntro.instance.gymnastPosition;
        gymnast.transform.eulerAngles = new Vector3(0f, 0f, GameModeIntro.instance.gymnastAngle);
        gymnast.gameObject.SetActive(true);
        playing = true;

        UIManager.instance.ShowScreen(UIManager.Screen.Game);
        UIManager.instance.ShowGrabInstruction();
        SingletonMB<ProgressionManager>.instance.GameStarted();
    }

    /// <summary>
    /// Reloads the level's scene; the level built is the current one of the mode.
    /// </summary>
    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Puts the gymnast back on the last bar it held and resumes the run.
    /// </summary>
    public void Revive()
    {
        gymnast.transform.position = lastBar.transform.position;
        gymnast.enabled = true;
        gymnast.Attach(lastBar);
        playing = true;

        UIManager.instance.ShowScreen(UIManager.Screen.Game);
    }

    /// <summary>
    /// Passes the level without finishing it: the next level is reached and loaded, with no
    /// reward.
    /// </summary>
    public void SkipLevel()
    {
        EndRun();

        if (OnLevelComplete != null)
            OnLevelComplete();

        Restart();
    }

    /// <summary>
    /// Credits coins to the balance: the coins of the currency popups and of a run.
    /// </summary>
    public void EarnCoins(int amount)
    {
        StatsManager.instance.AddCurrency(amount);
    }

    /// <summary>
    /// Ends the run, then shows the missions summary when a mission counter moved during the run;
    /// otherwise the screen that follows it.
    /// </summary>
    public void ShowMissionProgressIfNeeded()
    {
        EndRun();

        if (SceneCompletionManager.instance.hasProgressed)
            UIManager.instance.ShowScreen(UIManager.Screen.MissionsProgress);
        else if (finished)
            UIManager.instance.ShowScreen(UIManager.Screen.Success);
        else
            ShowRewardScreenIfNeeded();
    }

    /// <summary>
    /// After a failed run, the reward screen shows only when something was caught; with nothing
    /// to claim the level restarts.
    /// </summary>
    public void ShowRewardScreenIfNeeded()
    {
        if (nbCoinsCaught + nbBonus > 0)
            UIManager.instance.ShowScreen(UIManager.Screen.Dead);
        else
            Restart();
    }

    /// <summary>
    /// The gymnast fell: the revive screen offers a continue, or a skip when no bar was held yet.
    /// </summary>
    public void Die()
    {
        if (!playing)
            return;

        playing = false;
        gymnast.enabled = false;

        if (OnDie != null)
            OnDie();

        ReviveScreen.forceSkip = lastBar == null;
        UIManager.instance.ShowScreen(UIManager.Screen.Revive);
    }

    /// <summary>
    /// The gymnast reached the finish line: the level is complete and the run ends.
    /// </summary>
    public void CompleteLevel()
    {
        if (!playing)
            return;

        playing = false;
        gymnast.enabled = false;
        finished = true;

        if (OnLevelComplete != null)
            OnLevelComplete();

        ShowMissionProgressIfNeeded();
    }

    private void EndRun()
    {
        TSGameMode.onGameOver -= OnGameOver;
        SingletonMB<ProgressionManager>.instance.GameEnded();
        MainProcess.instance.GetMode<TSGameMode>().EndGame();
    }

    /// <summary>
    /// The game ended without EndRun, by the in-game close: the run ends and the level restarts,
    /// as after every run.
    /// </summary>
    private void OnGameOver(bool isNewBestScore)
    {
        SingletonMB<ProgressionManager>.instance.GameEnded();
        Restart();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        TSGameMode.onGameOver -= OnGameOver;
    }

    private void OnGymnastAttach(Bar bar)
    {
        lastBar = bar;
        // The intro's slow motion lasts until the gymnast holds a bar; forced, so it also ends
        // when slow motion is off.
        TimeManager.instance.SetTimeScaleInstantlyToNormal();
    }

    private void OnBonusTriggered(string bonusName)
    {
        nbBonus++;
    }
}
