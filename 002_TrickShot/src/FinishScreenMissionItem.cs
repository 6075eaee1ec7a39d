/*
 * Mission row for the finish screen, always drawn in its unclaimed state with a progress bar.
 */
using System;
using UnityEngine;
using TORDATRA.BrariDex;

public class FinishScreenMissionItem : MissionItem
{
    public override void Set(string objective, int current, int complete, bool isClaimed, bool isSkippable, int reward, bool animated = false, Action onAnimComplete = null) {
        _notClaimedObject.SetActive(true);
        _claimedObject.SetActive(false);

        _objective.text = LocalizationManager.instance.GetLocalizedString(objective, complete);
        _fillBar.gameObject.SetActive(true);
        // Progress is capped at the goal, so 7 of 5 becomes 5 of 5 and counts as completed; 0 of 0
        // also counts as completed.
        current = Mathf.Min(current, complete);
        bool completed = current == complete;
        // The check icon and reward colour change only in the fill callback, so when animated they
        // update once the bar finishes.
        _fillBar.SetFill(current, complete, null, animated, () => {
            _checkIcon.SetActive(completed);
            _checkIcon.transform.parent.gameObject.SetActive(completed);
            _rewardBackground.gameObject.SetActive(!completed);
            _rewardBackground.color = completed ? _completedColor : _uncompletedColor;
            onAnimComplete?.Invoke();
        });
        _rewardText.text = reward.ToString();
        if (isSkippable) {
            _skipGameObject.SetActive(!completed);
        } else {
            _skipGameObject.SetActive(false);
        }
    }
}
