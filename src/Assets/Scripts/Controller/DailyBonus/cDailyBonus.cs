/*
 * Controls the daily bonus: when its view opens, what the current day pays out, and how the day
 * and the next claim time advance. The claim day and claim time are kept in master prefs.
 * CheckAndOpenForFirstTime and CheckForDailyBonus decide whether to open the view.
 * ClaimDailyBonusReward needs the view open; it pays the current day's reward, shows the card,
 * advances the day, sets the next claim time and closes the view.
 */
using System.Collections.Generic;
using UnityEngine;

public class cDailyBonus : Singleton<cDailyBonus>
{
    private vDailyBonus dailyBonusView;

    /// <summary>
    /// The day of the cycle starts at 1 and is read as index ClaimDay - 1 into the economy's daily
    /// bonus list.
    /// </summary>
    public int ClaimDay
    {
        get { return Singleton<cMasterPrefs>.Instance.DailyBonusClaimDay; }
    }

    public override void Initialize()
    {
        
    }

    public void Open()
    {
        // A new view object is made on every call, replacing any view reference already held.
        dailyBonusView = new vDailyBonus();
        dailyBonusView.Open();
    }

    public void CheckAndOpenForFirstTime()
    {
        // A claim time of int.MaxValue is taken as never claimed, so the first opening is queued
        // as a daily bonus notification whose handler opens the view.
        if (Singleton<cMasterPrefs>.Instance.DailyBonusClaimTime == int.MaxValue)
        {
            Singleton<cNotifications>.Instance.AddNotification(NotificationType.DailyBonus, delegate (mNotification notificationModel)
            {
                Open();
            }, true);
        }
    }

    public void Close()
    {
        if (dailyBonusView == null)
        {
            return;
        }

        dailyBonusView.Close();
        dailyBonusView = null;
    }

    public void CheckForDailyBonus()
    {
        int claimTime = Singleton<cMasterPrefs>.Instance.DailyBonusClaimTime;
        int remainingTime = Singleton<cUtils>.Instance.GetRemainingTime(claimTime);
        // Zero or negative remaining time means the claim time has passed.
        if (remainingTime <= 0)
        {
            Singleton<cDailyBonus>.Instance.Open();
        }
    }

    public void ClaimDailyBonusReward()
    {
        List<mDailyBonus> dailyBonusList = Singleton<cEconomyReader>.Instance.DailyBonusList;
        // Day 1 reads index 0, and because of the cycle below the list needs entries up to index
        // 13.
        mDailyBonus dailyBonusToClaim = dailyBonusList[ClaimDay - 1];
        GiveDailyBonusReward(dailyBonusToClaim);

        // This runs before Close, which clears dailyBonusView, and reads ClaimDay before it
        // advances, so the card shows the day just claimed.
        vDailyBonusCardView.Show(dailyBonusView.GetRewardIcon(ClaimDay), dailyBonusToClaim);

        int nextClaimDay = Singleton<cMasterPrefs>.Instance.DailyBonusClaimDay;
        nextClaimDay++;
        // Days cycle from 1 to 14: day 3 becomes 4, while day 14 becomes 15 % 15 = 0 and is reset
        // to 1 below.
        nextClaimDay %= 15;

        if (nextClaimDay <= 0)
        {
            nextClaimDay = 1;
        }

        Singleton<cMasterPrefs>.Instance.DailyBonusClaimDay = nextClaimDay;
        ResetDailyBonusTime();
        Close();
    }

    private void ResetDailyBonusTime()
    {
        // The next claim time is now plus the fixed interval, in the same int time units that
        // GetSystemTimeNow returns.
        int newClaimTime = Singleton<cUtils>.Instance.GetSystemTimeNow() + kDailyBonus.kDailyBonusInterval;
        Singleton<cMasterPrefs>.Instance.DailyBonusClaimTime = newClaimTime;
    }

    private void GiveDailyBonusReward(mDailyBonus model)
    {
        switch (model.Type)
        {
            // A bundle pays Amount as super cash plus the two listed boosts.
            case DailyBonusRewardType.Bundle:
                Singleton<cHUD>.Instance.AnimateReward(model.Amount, RewardType.SuperCash);
                Singleton<cPremiumBoosts>.Instance.RewardFreeBoost(model.Boost1);
                Singleton<cPremiumBoosts>.Instance.RewardFreeBoost(model.Boost2);
                Singleton<cGameAnalytics>.Instance.SendGemsResourceSourceEvent(model.Amount, "DailyBonus", "Bundle");
                break;

            case DailyBonusRewardType.Multiplier:
                // For this type, Amount is passed as the boost argument rather than as a currency
                // amount.
                Singleton<cPremiumBoosts>.Instance.RewardFreeBoost(model.Amount);
                break;

            // Boost rewards get nothing here; only the analytics events below are sent.
            case DailyBonusRewardType.Boost:
                break;

            case DailyBonusRewardType.SuperCash:
                Singleton<cHUD>.Instance.AnimateReward(model.Amount, RewardType.SuperCash);
                Singleton<cGameAnalytics>.Instance.SendGemsResourceSourceEvent(model.Amount, "DailyBonus", "SuperCash");
                break;
        }

		// These events are sent on every claim, whatever the reward type.
		Singleton<cAnalytics>.Instance.SendEvent ("DailyBonusClaimed");
		Singleton<cGameAnalytics>.Instance.SendDesignEvent ("DailyBonusClaimed");
    }

    public Sprite GetSuperCashIcon(int day)
    {
        // Day 5 loads the Resources path SuperCashIcon5; Resources.Load returns null if no such
        // sprite exists.
        string path = "SuperCashIcon" + day;
        return Resources.Load<Sprite>(path);
    }
}
