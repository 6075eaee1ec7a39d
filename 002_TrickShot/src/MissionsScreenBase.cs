/*
 * Runs a daily missions panel. Awake creates one MissionItem per daily slot and wires each slot's
 * skip button to a rewarded ad. Refresh then fills every slot and the global bonus from the
 * ProgressionManager singleton. ModeView transition events for the MissionsProgress screen give
 * and remove focus. OnFocused scales the claim button in once all items finish animating, and
 * starts a once-per-real-second countdown that also auto-claims leftovers when the daily mission
 * ID changes. The claim button claims everything, then moves on to the success or reward screen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TORDATRA.BrariDex;
using DG.Tweening;

public class MissionsScreenBase : MonoBehaviour
{
	[SerializeField]
	protected Button _claimButton;
	[SerializeField]
	protected Button _newMissionsButton;
	[SerializeField]
	protected MissionBonus _bonusMission;
	[SerializeField]
	Transform _missionsLayout;
	[SerializeField]
	MissionItem _missionItemPrefab;                     // Prefab to instanciate.
	/// <summary>
	/// Slot i shows entry i of the cached daily missions array, a pairing that Refresh and
	/// OnSkipItem both rely on.
	/// </summary>
	protected MissionItem[] _missionItems;
	AchievementData[] _missionAchievementDatas;
	/// <summary>
	/// Daily mission ID seen at the last check; the countdown compares it with the current ID to
	/// detect a new day.
	/// </summary>
	int _dayID;
	/// <summary>
	/// Set by OnFocused and cleared by OnHide; the countdown chain ends on its first tick after
	/// this turns false.
	/// </summary>
	bool _isFocused;

	/// <summary>
	/// Items must exist before the first Refresh, which loops over _missionItems; the static event
	/// handlers added here are removed in OnDestroy.
	/// </summary>
	void Awake()
	{
		OnInitialize();
		Refresh();
		CheckIfAllMissionCompleted();
        ModeView.OnModeEnterTransitionComplete += OnModeEnterTransitionComplete;
        ModeView.OnModeQuitTransitionComplete += OnModeQuitTransitionComplete;
	}

	void OnDestroy()
	{
        ModeView.OnModeEnterTransitionComplete -= OnModeEnterTransitionComplete;
        ModeView.OnModeQuitTransitionComplete -= OnModeQuitTransitionComplete;
	}

	void OnEnable()
	{
		// Kept hidden until OnFocused shows it with its scale-in animation.
		_claimButton.gameObject.SetActive(false);
	}

    void OnModeEnterTransitionComplete(int mode)
    {
        // Only the MissionsProgress mode gives this screen focus; other modes' transitions are ignored.
        if(mode == (int)UIManager.Screen.MissionsProgress)
        {
            OnFocused();
        }
    }

    void OnModeQuitTransitionComplete(int mode)
    {
        // Leaving the MissionsProgress mode ends the focus, which stops the countdown.
        if(mode == (int)UIManager.Screen.MissionsProgress)
        {
            OnHide();
        }
    }

    protected virtual void OnInitialize()
    {
        // The slot count is fixed here for the screen's lifetime; Refresh expects at least this
        // many cached daily missions.
        _missionItems = new MissionItem[SingletonMB<ProgressionManager>.instance.MissionsPerDay];
		for(int i = 0; i < _missionItems.Length; ++i)
		{
			_missionItems[i] = Instantiate(_missionItemPrefab, _missionsLayout);
			// A per-iteration copy, so each listener gets its own slot; capturing i would give
			// every listener the loop's final value.
			int indice = i;
            Debug.Log(_missionItems[i].skipButton());
			_missionItems[i].skipButton().onClick.AddListener(() => OnSkipItem(indice));
		}
		_claimButton.onClick.AddListener(OnClaimButton);
		_newMissionsButton.onClick.AddListener(OnNewMissionsButton);
		_dayID = SingletonMB<ProgressionManager>.instance.GetDailyMissionID();
    }

	protected virtual void OnModeChanged(Mode newMode, Mode previousMode) {}
	protected virtual void OnFocused()
	{
		_isFocused = true;
		_claimButton.gameObject.SetActive(true);
		// Stops a shrink started by OnClaimButton so it cannot fight the grow tween; the near-zero
		// scale makes the button grow from nothing.
		_claimButton.transform.DOKill();
		_claimButton.transform.localScale = Vector3.one * 0.0001f;
		// The callback runs once every item has reported its Set animation complete.
		Refresh(true, () => {
			Debug.Log("DOScale");
            _claimButton.transform.DOScale(1f, 0.4f).SetEase(Ease.OutBack).SetUpdate(true);
		});
		CheckIfAllMissionCompleted();
		StartCoroutine(RemainingTimeCoroutine());
	}

	protected void CheckIfAllMissionCompleted()
	{
		_claimButton.GetComponent<Switch>().SetSwitch(SingletonMB<ProgressionManager>.instance.HasClaimableMissions(true));
		_newMissionsButton.gameObject.SetActive(false);
	}

	IEnumerator RemainingTimeCoroutine()
	{
		// Each tick runs once, waits one real second and restarts itself.
		if(!_isFocused) yield break;
		TimeSpan time = SingletonMB<ProgressionManager>.instance.GetTimeBeforeNextDailyMission();
		/* Check day change. */
		var curDay = SingletonMB<ProgressionManager>.instance.GetDailyMissionID();
		// On a new day, rewards still claimable from the old missions are claimed before the new
		// ones are drawn.
		if(_dayID != curDay)
		{
			_dayID = curDay;
			if(SingletonMB<ProgressionManager>.instance.HasClaimableMissions(true))
			{
				SingletonMB<ProgressionManager>.instance.ClaimAllMissions();
				SingletonMB<ProgressionManager>.instance.ClaimMissionGlobalReward();
			}
			Refresh();
			CheckIfAllMissionCompleted();
		}
		for(int i = 0; i < _missionItems.Length; ++i)
		{
			_missionItems[i].RefreshRemainingTime(time);
		}
		// Realtime waiting keeps the countdown going while Time.timeScale is slowed or zero.
		yield return new WaitForSecondsRealtime(1f);
		StartCoroutine(RemainingTimeCoroutine());
	}

	void OnSkipItem(int dailyMissionNumber)
	{
		//The players lose if they don't watch the ads till the end
		SingletonMB<AdsManager>.instance.ShowRewardedVideo((result) =>
		{
			if(result)
			{
			AchievementData[] dailyAchievements = SingletonMB<ProgressionManager>.instance.GetCachedDailyMissions();

			SingletonMB<ProgressionManager>.instance.SkipMission((MissionData)dailyAchievements[dailyMissionNumber]);

			// Blanks the slot and marks it claimed at once; Refresh then redraws it from the
			// manager's state.
			_missionItems[dailyMissionNumber].Set(String.Empty, 0, 0, true, false, 0);
			Refresh();
			}
		});
	}

	protected virtual void OnSkipSoftlaunch() { }

	protected virtual void Refresh(bool animated = false, Action onAnimComplete = null)
   {
		int claimedMissionCount = 0;

		// Brings the mission day up to date before the cached missions are read below.
		SingletonMB<ProgressionManager>.instance.CheckMissionDay();

		AchievementData[] missionsMetadatas = SingletonMB<ProgressionManager>.instance.GetCachedDailyMissions(); 
	
        // One flag per item; with three items, callbacks from slots 0 and 1 leave a false entry,
        // so onAnimComplete waits for slot 2.
        bool[] animsComplete = new bool[_missionItems.Length];

        for(int i = 0; i < _missionItems.Length; ++i)
		{
			// Each cached entry must be a MissionData; any other type leaves mission null and the
			// next line throws.
			var mission = missionsMetadatas[i] as MissionData;
			string description = mission.Description;

			int progress = SingletonMB<ProgressionManager>.instance.GetMissionProgression(mission);
			int objective = SingletonMB<ProgressionManager>.instance.GetMissionObjective(mission);
			bool isClaimed = SingletonMB<ProgressionManager>.instance.GetMissionClaimed(mission);
			bool skippable = mission.Skippable;
			int reward = SingletonMB<ProgressionManager>.instance.GetMissionReward(mission);
            int index = i;

            _missionItems[i].Set(description, progress, objective, isClaimed, skippable, reward, animated, () =>
            {
                animsComplete[index] = true;
                if(animsComplete.All(v => v == true))
                {
                    onAnimComplete?.Invoke();
                }
            });

			if(isClaimed)
			{
				claimedMissionCount++;
			}
		}

		//Global Mission
		int global_mission_reward = SingletonMB<ProgressionManager>.instance.GetGlobalMissionReward().CurrencyReward;
		bool is_Global_Claimed = SingletonMB<ProgressionManager>.instance.GetMissionGlobalClaim();

		// Example: two claimed out of three slots gives the bonus a progress of 2 of 3.
		_bonusMission.Set(claimedMissionCount, _missionItems.Length, is_Global_Claimed, global_mission_reward);
	}

	void OnClaimButton()
    {
		// Shrinks the button whichever branch follows; Refresh below runs at once, before any
		// delayed NextScreen.
		_claimButton.transform.DOKill();
		_claimButton.transform.DOScale(0.001f, 0.4f).SetEase(Ease.InBack).SetUpdate(true);
		//No Mission claimable
		if(!SingletonMB<ProgressionManager>.instance.HasClaimableMissions(true))
		{
			NextScreen();
		}
		else
		{
			//If all mission were not cleared, recieved global rewards
			if(!SingletonMB<ProgressionManager>.instance.ClaimAllMissions())
			{
				SingletonMB<ProgressionManager>.instance.ClaimMissionGlobalReward();
			}
			// The 1.2 second pause happens only when something was claimed; with nothing claimable
			// the screen moves on at once.
			StartCoroutine(WaitAndNext(1.2f));
		}
		
		Refresh();

	}

	IEnumerator WaitAndNext(float delay)
	{
		yield return new WaitForSecondsRealtime(delay);
		NextScreen();
	}

	void NextScreen()
	{
		// A finished run goes to the success screen; otherwise GameManager decides whether a
		// reward screen is needed.
		if(GameManager.instance.finished)
		{
			UIManager.instance.ShowScreen(UIManager.Screen.Success);
		}
		else
		{
			GameManager.instance.ShowRewardScreenIfNeeded();
		}
	}

	protected virtual void OnNewMissionsButton()
	{
		//The players lose if they don't watch the ads till the end
		SingletonMB<AdsManager>.instance.ShowRewardedVideo((result) =>
		{
			if(result)
			{
				//Reset Mission
				SingletonMB<ProgressionManager>.instance.IncrementMissionDayOffset();
				// Redraws the items and the claim switch for the mission set after the offset
				// change.
				Refresh();
				CheckIfAllMissionCompleted();
			}
		});
		
	}

	protected virtual void OnHide()
	{
		_isFocused = false;
	}
}
