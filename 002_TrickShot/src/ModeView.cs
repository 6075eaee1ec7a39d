using System;
using UnityEngine;
using TORDATRA.BrariDex;

/// <summary>
/// A screen bound to one mode of MainProcess: it opens when that mode is selected and closes when
/// the mode is left. It listens from Awake to OnDestroy, so a screen deactivated after Awake still
/// opens; it must be active when its scene loads.
/// </summary>
public abstract class ModeView : MonoBehaviour
{
    public static event Action<int> OnModeEnterTransitionComplete;
    public static event Action<int> OnModeQuitTransitionComplete;

    /// <summary>
    /// Id of the mode in MainProcess, e.g. (int)UIManager.Screen.Game.
    /// </summary>
    [SerializeField]
    private int _mode;

    /// <summary>
    /// The screen then takes, without transition, the state of the mode already selected: shown
    /// for its own mode, hidden otherwise.
    /// </summary>
    protected virtual void Awake()
    {
        OnAwake();
        MainProcess.onModeChanged += OnModeChanged;

        Mode currentMode = MainProcess.instance != null ? MainProcess.instance.currentMode() : null;
        if (currentMode != null && currentMode.id == _mode)
        {
            Activate(true);
        }
        else
        {
            Unactivate(true);
        }
    }

    protected virtual void OnAwake()
    {
    }

    private void OnDestroy()
    {
        MainProcess.onModeChanged -= OnModeChanged;
    }

    private void OnModeChanged(Mode newMode, Mode previousMode)
    {
        if (newMode.id == _mode)
        {
            Activate();
        }
        else if (previousMode != null && previousMode.id == _mode)
        {
            Unactivate();
        }
    }

    protected abstract void Activate(bool instantly = false);

    protected abstract void Unactivate(bool instantly = false);

    protected void CompleteEnterTransition()
    {
        OnModeEnterTransitionComplete?.Invoke(_mode);
    }

    protected void CompleteQuitTransition()
    {
        OnModeQuitTransitionComplete?.Invoke(_mode);
    }
}
