using UnityEngine;
using TORDATRA.BrariDex;

/// <summary>
/// The start pages' missions page. Its list is a MissionsScreen, so the coins of a claim fly from
/// that screen's items; the page focuses and hides it.
/// </summary>
public class FCMissionsPage : Page
{
    [SerializeField]
    private MissionsScreen _missionsScreen;

    protected override void OnInitialize()
    {
        _missionsScreen.ofPage = true;
        // Heard after the page manager, which shows the pages again when the start mode returns.
        MainProcess.onModeChanged += OnModeChanged;
    }

    private void OnDestroy()
    {
        MainProcess.onModeChanged -= OnModeChanged;
    }

    protected override void OnFocused()
    {
        _missionsScreen.Focus(true);
    }

    protected override void OnHide()
    {
        _missionsScreen.Focus(false);
    }

    /// <summary>
    /// Shown again while it is the current page, as after a run, the page focuses its list again: the
    /// claims made on the run's summary show, and the countdown, stopped while hidden, runs again.
    /// </summary>
    private void OnModeChanged(Mode newMode, Mode previousMode)
    {
        if (pageManager.focusedPage == this && isActiveAndEnabled)
        {
            _missionsScreen.Focus(true);
        }
    }

    public Transform GetMissionPosition(AchievementData data)
    {
        return _missionsScreen.GetMissionPosition(data);
    }

    public Transform GetGlobalRewardCoinPosition()
    {
        return _missionsScreen.GetGlobalRewardCoinPosition();
    }
}
