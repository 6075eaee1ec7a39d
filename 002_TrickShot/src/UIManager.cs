/*
 * Scene-wide UI singleton. It maps the screens list to Screen values by index, keeps the current
 * and previous screen, and sends each screen change to MainProcess.SetMode as the enum's int.
 * Button handlers start runs, restart, and end the reward flow. A claimed reward switches to skin
 * selection mode and restarts the game once ModeView reports its quit transition complete. A grab
 * instruction stays visible until the gymnast first attaches to a bar.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TORDATRA.BrariDex;

public class UIManager : MonoSingleton<UIManager>
{
    /// <summary>
    /// Values are not listed in order: Revive is 2. The ints drive both the list mapping and
    /// SetMode.
    /// </summary>
    public enum Screen
    {
        None = -1,
        Start = 0,
        Game = 1,
        Dead = 3,
        Success = 4,
        SkinSelection = 5,
        Revive = 2,
        MissionsProgress = 6,
        Screenshot = 7
    };

    public List<GameObject> screens;
    private Dictionary<Screen, GameObject> screensGODic;

    private Screen currentScreen;
    private Screen lastScreen;

    public Text instructionLbl;

    // EVENTS

    public Action OnRunStarted;
    public Action OnDebugSkip;

    void Awake()
    {
        screensGODic = new Dictionary<Screen, GameObject>();
        List<Screen> screensList = System.Enum.GetValues(typeof(Screen)).OfType<Screen>().ToList();
        // screens[i] maps to the Screen whose value is i, so screens[2] is Revive. A list longer
        // than 8 makes First throw, because no value matches index 8.
        for (int i = 0; i < screens.Count; i++)
        {
            GameObject screenGO = screens[i];
            Screen screen = screensList.First(s => (int)s == i);
            screensGODic.Add(screen, screenGO);
        }

        // Starts on None, passed to SetMode as -1.
        ShowScreen(Screen.None);

        HideInstruction();
    }

    public void ShowScreen(Screen screen)
    {
        // Only one step of history is kept. After Start then Game, BackToLastScreen returns to
        // Start and leaves Game as the last screen.
        lastScreen = currentScreen;
        currentScreen = screen;
        MainProcess.instance.SetMode((int)screen);
    }

    public void ShowGrabInstruction()
    {
        // The text is set only in ReleaseToJump mode; otherwise the label is shown empty.
        instructionLbl.text = Gymnast.controlMode == Gymnast.ControlMode.ReleaseToJump ? "TAP & HOLD TO GRAB" : "";
        instructionLbl.gameObject.SetActive(true);

        // One-shot: OnAttachBar removes itself after the first attach.
        GameManager.instance.gymnast.OnAttach += OnAttachBar;
    }

    private void OnAttachBar(Bar bar)
    {
        HideInstruction();
        GameManager.instance.gymnast.OnAttach -= OnAttachBar;
    }

    public void HideInstruction()
    {
        instructionLbl.gameObject.SetActive(false);
    }

    public void BackToLastScreen()
    {
        ShowScreen(lastScreen);
    }

    #region Button Actions

    public void PlayGameButtonClicked()
    {
        GameModeIntro.instance.Launch();

        if (OnRunStarted != null)
            OnRunStarted();

        AdsManager.instance.ResetTimerInterstitial();
    }

    public void RestartButtonClicked()
    {
        GameManager.instance.Restart();
    }

    public void RunRewardClaimed()
    {
        // The handler unsubscribes itself, so each claim restarts only once.
        ModeView.OnModeQuitTransitionComplete += RestartOnTransitionComplete;
        MainProcess.instance.SetMode((int)Screen.SkinSelection);
    }

    private void RestartOnTransitionComplete(int mode)
    {
        ModeView.OnModeQuitTransitionComplete -= RestartOnTransitionComplete;
        GameManager.instance.Restart();
    }

    public void NoThanksButtonClicked()
    {
        GameManager.instance.ShowMissionProgressIfNeeded();
    }

    #endregion

    #region Debug

    public void Debug_Reset()
    {
        // Clears every saved preference and the cached level before restarting.
        PlayerPrefs.DeleteAll();
        LevelGenerator.DeleteCachedLevel();
        GameManager.instance.Restart();
    }

    public void Debug_Skip()
    {
        if (OnDebugSkip != null)
            OnDebugSkip();
        GameManager.instance.SkipLevel();
    }

    public void Debug_GreenScreenToggle()
    {
        // Only switching on changes the scene; switching off just clears the flag.
        GreenScreen.enabled = !GreenScreen.enabled;

        if (GreenScreen.enabled)
            GreenScreen.SwitchToGreenScreen();
    }
    #endregion
}
