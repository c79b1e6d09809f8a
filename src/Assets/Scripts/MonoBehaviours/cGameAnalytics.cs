using GameAnalyticsSDK;

/// <summary>
/// Thin wrapper that sends design and resource events to the GameAnalytics SDK.
/// </summary>
public class cGameAnalytics : Singleton<cGameAnalytics>
{
    /// <summary>
    /// Called when cGameAnalytics singleton instance is created for the first time and loading/initialization is complete.<para />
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

    // DESIGN EVENT
    public void SendDesignEvent(string eventName)
    {
        GameAnalytics.NewDesignEvent(eventName);
    }

    /// <summary>
    /// Joins the parts with ":" into one hierarchical event ID, so ("Bridge3", "UpgradeTime", "2h")
    /// is sent as "Bridge3:UpgradeTime:2h". A call with a single string goes to the string overload
    /// above, not to this one.
    /// </summary>
    public void SendDesignEvent(params string[] eventHierarchy)
    {
        GameAnalytics.NewDesignEvent(string.Join(":", eventHierarchy));
    }

    /// <summary>
    /// Sends the event with a numeric value attached, without splitting it into a hierarchy.
    /// </summary>
    public void SendDesignEvent(string eventName, float value)
    {
        GameAnalytics.NewDesignEvent(eventName, value);
    }

    // RESOURCE EVENTS
    /// <summary>
    /// Sends data to GameAnalytics when a resource OUTFLOW event occurs
    /// </summary>
    /// <param name="currency">The string representing currency type. Example: "Gems"/"Coins"</param>
    /// <param name="amount">Float value representing amount of currency</param>
    /// <param name="itemType">The string representing type of item. Example: "Spinwheel", "Bridge" etc.</param>
    /// <param name="itemId">The string representing detail of item type. Example: ""SpinwheelGift", "Bridge1" etc.</param>
    public void SendResourceSinkEvent(string currency, float amount, string itemType, string itemId)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency, amount, itemType, itemId);
    }

    /// <summary>
    /// <para>
    /// Sends data to GameAnalytics when a Gems OUTFLOW event occurs
    /// </para>
    /// <para>
    /// You will get ResourceFlowType = sink event in GA dashboard. 
    /// </para>
    /// </summary>
    /// <param name="amount">Float value representing amount of currency</param>
    /// <param name="itemType">The string representing type of item. Example: "Spinwheel", "Bridge" etc.</param>
    /// <param name="itemId">The string representing detail of item type. Example: ""SpinwheelGift", "Bridge1" etc.</param>
    public void SendGemsResourceSinkEvent(float amount, string itemType, string itemId)
    {
        // The currency is always the fixed name "Gems", so Gems sinks are grouped under one
        // currency on the dashboard.
        SendResourceSinkEvent("Gems", amount, itemType, itemId);
    }

    /// <summary>
    /// Sends data to GameAnalytics when a resource INFLOW event occurs
    /// </summary>
    /// <param name="currency">The string representing currency type. Example: "Gems"/"Coins"</param>
    /// <param name="amount">Float value representing amount of currency</param>
    /// <param name="itemType">The string representing type of item. Example: "Spinwheel", "Bridge" etc.</param>
    /// <param name="itemId">The string representing detail of item type. Example: ""SpinwheelGift", "Bridge1" etc.</param>
    public void SendResourceSourceEvent(string currency, float amount, string itemType, string itemId)
    {
        GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency, amount, itemType, itemId);
    }

    /// <summary>
    /// <para>
    /// Sends data to GameAnalytics when a Gems INFLOW event occurs
    /// </para>
    /// <para>
    /// You will get ResourceFlowType = source event in GA dashboard. 
    /// </para>
    /// </summary>
    /// <param name="amount">Float value representing amount of currency</param>
    /// <param name="itemType">The string representing type of item. Example: "Spinwheel", "Bridge" etc.</param>
    /// <param name="itemId">The string representing detail of item type. Example: ""SpinwheelGift", "Bridge1" etc.</param>
    public void SendGemsResourceSourceEvent(float amount, string itemType, string itemId)
    {
        // Uses the same fixed "Gems" currency name as the sink overload, so inflow and outflow
        // match.
        SendResourceSourceEvent("Gems", amount, itemType, itemId);
    }

    public void SendBridgeUnlockDeltaTimeEvent(int number)
    {
        string timeString = GetBridgeUnlockDeltaTimeString();

        // These are three string arguments, so this call resolves to the params overload. Number 3
        // sends "Bridge3:UpgradeTime:" followed by the time string.
        SendDesignEvent("Bridge" + number, "UpgradeTime", timeString);
    }

    public string GetBridgeUnlockDeltaTimeString()
    {
        // The time text comes from the cAnalytics singleton, so that singleton must exist when
        // this runs.
        return Singleton<cAnalytics>.Instance.GetBridgeUnlockDeltaTimeString();
    }
}
