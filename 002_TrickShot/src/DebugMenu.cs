/*
 * Singleton debug panel whose public methods and property, tagged with Category attributes, call
 * into the ads, progression, skin, stats and notification managers. It hides itself on awake and
 * is shown or hidden through Activate, Unactivate or Toggle.
 */
using UnityEngine;
using TORDATRA.BrariDex;
using System.ComponentModel;

public class DebugMenu : SingletonMB<DebugMenu>
{
    #region Lifecycle

    protected override void OnAwake()
    {
        base.OnAwake();
        // Called after base.OnAwake, so the menu starts hidden until Activate or Toggle is called.
        gameObject.SetActive(false);
    }

    #endregion

    public void Activate()
    {
        gameObject.SetActive(true);
    }

    public void Unactivate()
    {
        gameObject.SetActive(false);
    }

    public void Toggle()
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }

    [Category("Ads")]
    public void IronSourceMediationTest()
    {
        // Asks the IronSource SDK to validate its integration.
        IronSource.Agent.validateIntegration();
    }

    [Category("Debug")]
    public void DeleteSave()
    {
        // Clears both stores, the progression JSON and all PlayerPrefs keys, then quits the
        // application.
        ProgressionManager.instance.ClearJSON();
        PlayerPrefs.DeleteAll();
        Application.Quit();
    }

    [Category("Debug")]
    public void UnlockAllSkins()
    {
        SkinManager.instance.UnlockAll();
    }

    [Category("Debug")]
    public void Add100Xp()
    {
        ProgressionManager.instance.Debug_IncrementXp(100);
    }

    [Category("Debug")]
    public void Add1000Xp()
    {
        ProgressionManager.instance.Debug_IncrementXp(1000);
    }

    [Category("Debug")]
    public void Add10Xp()
    {
        ProgressionManager.instance.Debug_IncrementXp(10);
    }

    [Category("Debug")]
    public void UnlimitedCurrency()
    {
        StatsManager.instance.AddCurrency(999999, true);
    }


    [Category("Debug")]
    public void SetLastConnectionSubscriptionToYesterday()
    {
        // Stores yesterday's date under the key VIPManager reads for its daily reward.
        PlayerPrefs.SetString("lastDailyReward", System.DateTime.Today.AddDays(-1).ToString());
    }

    [Category("Debug")]
    public void SetDayOffsetMission()
    {
        ProgressionManager.instance.IncrementMissionDayOffset();
    }

    [Category("Debug")]
    public void IncrementAllAchievements()
    {
        // Passes each entry in Data.Achievements to IncrementAchievement with 999999, once per
        // achievement.
        for (int i = 0; i < ProgressionManager.instance.Data.Achievements.Length; i++)
        {
            ProgressionManager.instance.IncrementAchievement(ProgressionManager.instance.Data.Achievements[i], 999999);
        }
    }

    [Category("Notification")]
    public int debugNotificationDelay
    {
        // Forwards straight to NotificationManager, so the value lives there and the menu keeps no
        // copy.
        get { return NotificationManager.instance.debugNotificationDelay; }
        set { NotificationManager.instance.debugNotificationDelay = value; }
    }

    [Category("Notification")]
    public void CancelAll()
    {
        NotificationManager.instance.CancelAllNotifications();
    }
}
