using System;
using UnityEngine;
using UnityEngine.UI;
using TORDATRA.BrariDex;

/// <summary>
/// One row of the missions screen: objective, progress bar, reward, claimed state, the skip button
/// and the time left before the next set.
/// </summary>
public class MissionItem : MonoBehaviour
{
    [SerializeField]
    protected GameObject _notClaimedObject;
    [SerializeField]
    protected GameObject _claimedObject;
    [SerializeField]
    protected GameObject _checkIcon;
    /// <summary>
    /// The skip button's object, shown while the mission can still be skipped.
    /// </summary>
    [SerializeField]
    protected GameObject _skipGameObject;
    [SerializeField]
    protected Text _objective;
    [SerializeField]
    protected Text _rewardText;
    [SerializeField]
    protected Image _rewardBackground;
    [SerializeField]
    protected Color _completedColor;
    [SerializeField]
    protected Color _uncompletedColor;
    [SerializeField]
    protected MissionFillBar _fillBar;
    [SerializeField]
    private Text _progressText;
    [SerializeField]
    private Text _remainingTimeText;

    /// <summary>
    /// The objective is a localization id whose {0} takes the target, e.g. "Grab {0} bars". Progress
    /// past the target shows as the target. onAnimComplete runs when the bar has filled.
    /// </summary>
    public virtual void Set(string objective, int current, int complete, bool isClaimed, bool isSkippable, int reward, bool animated = false, Action onAnimComplete = null)
    {
        _notClaimedObject.SetActive(!isClaimed);
        _claimedObject.SetActive(isClaimed);

        _objective.text = LocalizationManager.instance.GetLocalizedString(objective, complete);
        current = Mathf.Min(current, complete);
        bool completed = current == complete;
        _checkIcon.SetActive(completed);
        _rewardBackground.color = completed ? _completedColor : _uncompletedColor;
        _rewardText.text = reward.ToString();
        // A mission is skipped to complete it, so the button goes once it is complete or claimed.
        _skipGameObject.SetActive(isSkippable && !completed && !isClaimed);

        _fillBar.SetFill(current, complete, _progressText, animated, onAnimComplete);
    }

    public Button skipButton()
    {
        return _skipGameObject.GetComponent<Button>();
    }

    /// <summary>
    /// Shows the time left before the next mission set, as hours, minutes and seconds.
    /// </summary>
    public void RefreshRemainingTime(TimeSpan time)
    {
        _remainingTimeText.text = time.ToString(@"hh\:mm\:ss");
    }
}
