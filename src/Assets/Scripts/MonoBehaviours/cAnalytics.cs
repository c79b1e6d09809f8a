/*
 * Sends Unity Analytics custom events, most of them tagged with the player's gem and coin purchase
 * counts from cMasterPrefs, and measures play time toward a bridge unlock. That time is a stored
 * seconds total in cMasterPrefs plus a Time.time mark held here: pausing adds the seconds since
 * the mark to the total, and resuming or resetting moves the mark to now.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class cAnalytics : Singleton<cAnalytics>
{
    /// <summary>
    /// Whole seconds of Time.time at the last resume or reset; it starts at 0, so a pause before
    /// either counts from app start.
    /// </summary>
    private int bridgeUnlockErrorTime;

    /// <summary>
    /// Called when cAnalytics singleton instance is created for the first time and loading/initialization is complete.<para />
    /// Can be used as initialization.
    /// </summary>
    public void Open()
    {

    }

    /// <summary>
    /// Called when app is paused or closed.
    /// </summary>
    public void Close()
    {

    }

    public void GamePaused()
    {
        UpdateBridgeUnlockDeltaTime();
    }

    public void GameResumed()
    {
        bridgeUnlockErrorTime = (int)Time.time;
    }

    public void SendEvent(string eventName)
    {
        Dictionary<string, object> dict = GetUserData();

        SendEvent(eventName, dict);
    }

    public void SendEvent(string eventName, string value)
    {
        Dictionary<string, object> dict = GetUserData();
        // The value goes under the "values" key beside the two purchase counts.
        dict[ "values" ] = value;

        Analytics.CustomEvent(eventName, dict);
    }

    /// <summary>
    /// Sends the dictionary as given, without adding the purchase counts.
    /// </summary>
    public void SendEvent(string eventName, Dictionary<string, object> data)
    {
        Analytics.CustomEvent(eventName, data);
    }

    private Dictionary<string, object> GetUserData()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>()
        {
             { "GemsPurchaseCount", Singleton<cMasterPrefs>.Instance.GemsPurchaseCount }
            ,{ "CoinsPurchaseCount", Singleton<cMasterPrefs>.Instance.CoinsPurchaseCount }
        };

        return dict;
    }

    public void SendBridgeUnlockDeltaTimeEvent(int number)
    {
        string timeString = GetBridgeUnlockDeltaTimeString();

        SendEvent(string.Format("Bridge{0}_Upgrade_Time", number), timeString);
    }

    public string GetBridgeUnlockDeltaTimeString()
    {
        // Stored seconds times the converter give minutes, which are sorted into fixed labels.
        float deltaTimeMins = Singleton<cMasterPrefs>.Instance.BridgeUnlockDeltaTime * kUtils.kSecondsToMinutesConvertor;

        string time = string.Empty;

        // Strictly under 10 gives "10 mins", so exactly 10 falls to "30 mins"; 45 minutes gives
        // "60 mins", and over 480 gives "8+ hours".
        if (deltaTimeMins < 10)
        {
            time = "10 mins";
        }
        else if (deltaTimeMins <= 30)
        {
            time = "30 mins";
        }
        else if (deltaTimeMins <= 60)
        {
            time = "60 mins";
        }
        else if (deltaTimeMins <= 120)
        {
            time = "2 hours";
        }
        else if (deltaTimeMins <= 240)
        {
            time = "4 hours";
        }
        else if (deltaTimeMins <= 480)
        {
            time = "8 hours";
        }
        else
        {
            time = "8+ hours";
        }

        return time;
    }

    public void UpdateBridgeUnlockDeltaTime()
    {
        // Example: a total of 100, resumed at second 50 and paused at second 80, stores 130.
        int deltaTime = Singleton<cMasterPrefs>.Instance.BridgeUnlockDeltaTime + (int)Time.time;
        deltaTime -= bridgeUnlockErrorTime; 

        Singleton<cMasterPrefs>.Instance.BridgeUnlockDeltaTime = deltaTime;
    }

    public void ResetBridgeUnlockDeltaTime()
    {
        Singleton<cMasterPrefs>.Instance.BridgeUnlockDeltaTime = 0;
        bridgeUnlockErrorTime = (int)Time.time;
    }
}
