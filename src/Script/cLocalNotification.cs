/*
 * Schedules Android local notifications through AndroidNotificationCenter. Open registers the
 * "default" channel and cancels pending and shown notifications. CreateNotifications schedules the
 * day 0, 1, 3 and 7 reminders plus a bridge-unlock alert. Each Create method works out a delay in
 * seconds for CreateLocalNotification, which numbers notifications from the shared notificationID
 * counter and schedules them at local time plus that delay. Income-based messages treat
 * GetIdleCash as cash per second.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;
using Unity.Notifications.Android;

public class kLocalNotification
{
    /// <summary>
    /// Android icon resource names set on every notification in CreateAndroidNotification.
    /// </summary>
    public const string SmallIconName = "ic_stat_sheep";
    public const string LargeIconName = "ic_launcher";
}

public class cLocalNotification : Singleton<cLocalNotification>
{
    /// <summary>
    /// Reset to 0 by CreateNotifications and incremented before each send, so each batch numbers
    /// from 1 upward.
    /// </summary>
    private int notificationID;

    public void Open()
    {
        RegisterNotifications();
        CancelNotifications();
    }

    public void Close()
    {

    }

    public void CreateNotifications()
    {
        notificationID = 0;

        CreateDay0Notification();
        CreateDay1Notification();
        CreateDay3Notification();
        CreateDay7Notification();
        CreateBridgeUnlockNotification();
    }

    public void CancelNotifications()
    {
        AndroidNotificationCenter.CancelAllNotifications();
    }

    public void RegisterNotifications()
    {
        // Channel id "default" must match the id passed when each notification is sent.
        AndroidNotificationCenter.RegisterNotificationChannel(new AndroidNotificationChannel("default", Application.productName, "Reminders", Importance.Default));
    }

    void CreateDay0Notification()
    {
        // Four hours is 14400 seconds; the message shows idle cash per second times that, e.g. 2.5
        // per second shows 36000 before GetUICurrency formats it.
        float remainingTime = 4 * 3600;
        string productName = Application.productName;

        double idleCash = Singleton<cPlayer>.Instance.GetIdleCash(); ;

        string assets = Singleton<cUtils>.Instance.GetUICurrency(idleCash * remainingTime);

        string notificationMessage = string.Format("Howdy! Come spend your ${0}", assets);

        CreateLocalNotification(productName, notificationMessage, remainingTime);
    }

    void CreateDay1Notification()
    {
        // 24 hours is 86400 seconds of idle income.
        float remainingTime = 24 * 3600;
        string productName = Application.productName;

        double idleCash = Singleton<cPlayer>.Instance.GetIdleCash(); ;

        string assets = Singleton<cUtils>.Instance.GetUICurrency(idleCash * remainingTime);

        string notificationMessage = string.Format("Your farmers have been hard at work! come collect your ${0}", assets);

        CreateLocalNotification(productName, notificationMessage, remainingTime);
    }

    void CreateDay3Notification()
    {
        // Three days is 259200 seconds; this message has no cash amount.
        float remainingTime = 3 * 24 * 3600;
        string productName = Application.productName;

        string notificationMessage = string.Format("Hey Boss! It’s getting lonely in here!");

        CreateLocalNotification(productName, notificationMessage, remainingTime);
    }

    void CreateDay7Notification()
    {
        float remainingTime = 7 * 24 * 3600;
        string productName = Application.productName;

        string notificationMessage = string.Format("Howdy Boss! We’ve been missing you!");

        CreateLocalNotification(productName, notificationMessage, remainingTime);
    }

    void CreateBridgeUnlockNotification()
    {
        mBarrierUnlock barrierUnlock = Singleton<cPlayer>.Instance.GetBarrierUnlock();

        // An unlock time of zero or less schedules nothing.
        if (barrierUnlock.UnlockTime <= 0)
        {
            return;
        }

        float remainingTime = Singleton<cUtils>.Instance.GetRemainingTime(barrierUnlock.UnlockTime);

        string productName = Application.productName;

        string notificationMessage = "Bridge is ready to unlock!";

        CreateLocalNotification(productName, notificationMessage, remainingTime);
    }

    void CreateDailyBonusNotification()
    {
        float remainingTime = Singleton<cUtils>.Instance.GetRemainingTime(Singleton<cMasterPrefs>.Instance.DailyBonusClaimTime);

        string title = "Daily Gift";
        string message = "Your daily gift is ready! Claim your reward now!";

        // The delay is at least 30 seconds, so a bonus with 30 seconds or less remaining fires
        // half a minute later.
        CreateLocalNotification(title, message, Mathf.Max(remainingTime, 30.0f));
    }

    void CreateRegionUnlockNotification()
    {
        mRegionUnlockInfo regionUnlockInfo = Singleton<cPlayer>.Instance.GetNextRegionUnlockInfo(Singleton<cPlayer>.Instance.CurrentSelectedContinentID);

        if (regionUnlockInfo == null)
        {
            return;
        }

        double regionCost = regionUnlockInfo.RegionPrestigeList[0].UnlockCost;

        double idleCash = Singleton<cPlayer>.Instance.GetIdleCash(regionUnlockInfo.ContinentID, regionUnlockInfo.RegionID);

        double maxCash = GetMaxCoins(regionUnlockInfo.ContinentID, regionUnlockInfo.RegionID);

        // A positive income keeps the division below defined, and the cost must be reachable
        // within GetMaxCoins; e.g. cost 9000 at 5 per second schedules 1800 seconds ahead.
        if (idleCash > 0 && maxCash >= regionCost)
        {
            float remainingTime = (float)(regionCost / idleCash);

            string title = "New Crop is available!";
            string message = string.Format("We have enough money to Unlock {0}.", regionUnlockInfo.RegionName);

            CreateLocalNotification(title, message, remainingTime);
        }
    }

    void CreateNextPatchUnlockNotification()
    {
        mBarrierUnlock barrierUnlock = Singleton<cPlayer>.Instance.GetBarrierUnlock();

        int nextFarmNumber = (Singleton<cPlayer>.Instance.GetPlayerFarms().Count + 1);

        double barrierCost = Singleton<cFarm>.Instance.GetBarrierUnlockCost(nextFarmNumber);

        double nextFarmCost;

        // The bridge cost counts only when it is positive, the barrier is still locked and its
        // UnlockTime is above -1; otherwise the next farm's own cost is used.
        if (barrierCost > 0 && barrierUnlock.IsUnlocked == false && barrierUnlock.UnlockTime > -1)
        {
            nextFarmCost = barrierCost;
        }
        else
        {
            nextFarmCost = Singleton<cFarm>.Instance.GetFarmUnlockCost(nextFarmNumber);
        }

        double idleCash = Singleton<cPlayer>.Instance.GetIdleCash();

        double maxCash = GetMaxCoins();

        if (idleCash > 0 && maxCash >= nextFarmCost)
        {
            float remainingTime = (float)(nextFarmCost / idleCash);

            // The title depends on barrierCost alone: zero or less reads New Farm.
            string title = (barrierCost <= 0) ? "New Farm" : "Bridge Unlock";

            string notificationTitle = string.Format("{0} is available!", title);
            string message = string.Format("We have enough money for {0}.", title);

            CreateLocalNotification(notificationTitle, message, remainingTime);
        }
    }

    double GetMaxCoins()
    {
        return GetMaxCoins(Singleton<cPlayer>.Instance.CurrentSelectedContinentID, Singleton<cPlayer>.Instance.CurrentSelectedRegionID);
    }

    double GetMaxCoins(ContinentID continentID, RegionID regionID)
    {
        double idleCash = Singleton<cPlayer>.Instance.GetIdleCash(continentID, regionID);

        // 72 hours is 259200 seconds, so 1 cash per second adds 259200 to the continent's total
        // coins.
        double remainingTimeCash = (72 * 3600) * idleCash;

        return Singleton<cPlayer>.Instance.GetTotalCoins(continentID) + remainingTimeCash;
    }

    void CreateLocalNotification(string title, string message, float seconds)
    {
        // The pre-increment makes the first ID 1.
        notificationID++;

        CreateAndroidNotification(notificationID, title, message, seconds);
    }

    private void CreateAndroidNotification(int id, string title, string msg, double seconds)
    {
        // Fire time is the device's local now plus the delay; the float seconds arrive widened to
        // double.
        AndroidNotificationCenter.SendNotificationWithExplicitID(new AndroidNotification(title, msg, System.DateTime.Now.AddSeconds(seconds)) { SmallIcon = kLocalNotification.SmallIconName, LargeIcon = kLocalNotification.LargeIconName }, "default", id);
    }
}
