/*
 * Locks a button behind a rewarded video. While it is locked, with the lock image shown, a click
 * plays the video. Unlocking calls onRewarded and, with _autoValidate, onUnlockedClick. The first
 * giveFirstXTimes unlocked clicks are free: Reset, run on each enable, unlocks while the stored
 * count is below that number.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using TORDATRA.BrariDex;

[RequireComponent(typeof(Button))]
public class RewardedLockedButton : MonoBehaviour
{
    [SerializeField]
    bool _useOnClosed = true;
    [SerializeField]
    bool _autoValidate = true;
    public UnityEvent onUnlockedClick;
    public Action onRewarded;
    [SerializeField]
    GameObject lockImg;
    [SerializeField]
    public string rewardedAnalyticsKey;
    [SerializeField]
    int giveFirstXTimes;
    [SerializeField]
    public string timesCounterKey;


    /// <summary>
    /// Kept in PlayerPrefs under timesCounterKey, so the count lasts across sessions; it starts at
    /// 0.
    /// </summary>
    int timesCount {
        get {
            return PlayerPrefs.GetInt(timesCounterKey, 0);
        }
        set {
            PlayerPrefs.SetInt(timesCounterKey, value);
        }
    }
    /// <summary>
    /// With giveFirstXTimes 3, counts 0, 1 and 2 are free, and from 3 on the button starts locked.
    /// </summary>
    bool isGiven => timesCount < giveFirstXTimes;

    bool _isUnlocked;
    bool isUnlocked {
        get {
            return _isUnlocked;
        }
        set {
            _isUnlocked = value;
            lockImg.SetActive(!value);
        }
    }

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnButtonClick);
    }

    void OnEnable()
    {
        Reset();
    }

    public void Reset()
    {
        isUnlocked = isGiven;
    }

    void OnButtonClick()
    {
        if (isUnlocked) {
            onUnlockedClick?.Invoke();
            // Only manual unlocked clicks count; the onUnlockedClick fired by _autoValidate after
            // a reward does not increment it.
            timesCount++;
        } else {
            // With _useOnClosed, the unlock handler goes in as the second callback. Otherwise a
            // first-argument callback runs it only when its bool is true.
            if (_useOnClosed) {
                AdsManagerWithAnalytics.ShowRewardedVideo(null, RewardedVideoAdClosedEvent, rewardedAnalyticsKey);
            } else {
                AdsManagerWithAnalytics.ShowRewardedVideo((bool reward) => {
                    if (reward) {
                        RewardedVideoAdClosedEvent();
                    }
                }, null, rewardedAnalyticsKey);
            }
        }
    }

    void RewardedVideoAdClosedEvent()
    {
        isUnlocked = true;
        onRewarded?.Invoke();
        if (_autoValidate) {
            onUnlockedClick?.Invoke();
        }
    }

}
