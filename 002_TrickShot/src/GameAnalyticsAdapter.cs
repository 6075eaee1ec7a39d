using GameAnalyticsSDK;
using TORDATRA.BrariDex;
using UnityEngine;

/// <summary>
/// Hands AnalyticsManager's events to GameAnalytics: a design event's id is its parts joined by
/// ':', skipping the unused ones, e.g. "Category:Action".
/// </summary>
[CreateAssetMenu]
public class GameAnalyticsAdapter : IAnalyticsAdapter
{
    /// <summary>
    /// Nothing to set up: each event goes straight to the SDK.
    /// </summary>
    public override void Initialize()
    {
    }

    public override void LogDesignEvent(string category, string action, string label, long value)
    {
        var eventName = category;
        if (!string.IsNullOrEmpty(action))
        {
            eventName += ":" + action;
        }
        if (!string.IsNullOrEmpty(label))
        {
            eventName += ":" + label;
        }
        GameAnalytics.NewDesignEvent(eventName, value);
    }

    public override void LogProgressionEvent(AnalyticsManager.ProgressionEvent progressionEvent, string progression01, string progression02, string progression03, long score)
    {
        GameAnalytics.NewProgressionEvent(ToStatus(progressionEvent), progression01, progression02, progression03, (int)score);
    }

    private static GAProgressionStatus ToStatus(AnalyticsManager.ProgressionEvent progressionEvent)
    {
        switch (progressionEvent)
        {
            case AnalyticsManager.ProgressionEvent.Start:
                return GAProgressionStatus.Start;
            case AnalyticsManager.ProgressionEvent.Complete:
                return GAProgressionStatus.Complete;
            default:
                return GAProgressionStatus.Fail;
        }
    }
}
