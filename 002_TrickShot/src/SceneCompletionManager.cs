/*
 * Turns gameplay and meta events into FCCompletions counters. Each handler maps one event to a
 * completion type and increments it. Level reach and day change instead set ReachLevel to the
 * current level index plus one. hasProgressed becomes true the first time an increment reports a
 * change and is never reset here.
 */
using UnityEngine;
using TORDATRA.BrariDex;

public class SceneCompletionManager : MonoSingleton<SceneCompletionManager>
{
    public bool hasProgressed { get; private set; }

    void Start()
    {
        ProgressionManager.onMissionClaimed += OnMissionClaimed;
        ProgressionManager.onGlobalMissionClaimed += OnGlobalMissionClaimed;
        SkinManager.onSkinUnlocked += OnSkinUnlocked;

        LevelGenerator.OnLevelReached += OnLevelReached;
        BonusManager.instance.OnBonusTriggered += OnBonusTriggered;

        UIManager.instance.OnRunStarted += OnRunStarted;

        GameManager.instance.OnCoinCaught += OnCoinCaught;
        GameManager.instance.gymnast.OnAttach += OnBarGrabbed;
        GameManager.instance.OnDie += OnDie;

        GroundBox.OnBoxHit += OnBoxHit;

        // Sets ReachLevel from the current level straight away instead of waiting for the next
        // OnLevelReached event.
        OnLevelReached(LevelGenerator.instance.currentLevelIndex);

        ProgressionManager.onDayChanged += OnDayChanged;
    }

    void OnDestroy()
    {
        ProgressionManager.onMissionClaimed -= OnMissionClaimed;
        ProgressionManager.onGlobalMissionClaimed -= OnGlobalMissionClaimed;
        SkinManager.onSkinUnlocked -= OnSkinUnlocked;

        LevelGenerator.OnLevelReached -= OnLevelReached;
        GroundBox.OnBoxHit -= OnBoxHit;

        UIManager.instance.OnRunStarted -= OnRunStarted;
        ProgressionManager.onDayChanged -= OnDayChanged;
    }

    void OnDayChanged()
    {
        OnLevelReached(LevelGenerator.instance.currentLevelIndex);
    }

    void OnMissionClaimed(AchievementData mission)
    {
        Increment(FCCompletions.CompletionType.DoMissions);
    }

    void OnGlobalMissionClaimed(GlobalMissionReward globalMissionReward)
    {
        Increment(FCCompletions.CompletionType.DoMissions);
    }

    void OnSkinUnlocked(SkinData unlockedSkin, bool isGacha)
    {
        Increment(FCCompletions.CompletionType.UnlockCharacter);
    }

    void OnLevelReached(int levelIndex)
    {
        // Stored one-based: level index 0 sets ReachLevel to 1.
        FCCompletions.Set(FCCompletions.CompletionType.ReachLevel, levelIndex + 1);
    }

    void OnBonusTriggered(string bonusName)
    {
        // Only the "PERFECT" bonus counts; any other bonus name is ignored.
        if (bonusName == "PERFECT")
            Increment(FCCompletions.CompletionType.PerformPerfect);
    }

    void OnRunStarted()
    {
        Increment(FCCompletions.CompletionType.PlayRun);
    }

    void OnCoinCaught()
    {
        Increment(FCCompletions.CompletionType.GetCoin);
    }

    void OnBarGrabbed (Bar a)
    {
        Increment(FCCompletions.CompletionType.GrabBar);
    }

    void OnDie()
    {
        Increment(FCCompletions.CompletionType.Fall);
    }

    void OnBoxHit(float force)
    {
        Increment(FCCompletions.CompletionType.HitBox);
    }

    void Increment(FCCompletions.CompletionType completionType)
    {
        // hasProgressed changes only when FCCompletions.Increment returns true.
        if (FCCompletions.Increment(completionType))
        {
            Debug.Log("Increment " + completionType);
            hasProgressed = true;
        }
    }
}
