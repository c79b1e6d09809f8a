/*
 * Builds the daily bonus screen. Open creates the view through cViewStack, plays a punch animation
 * and fills the view from cEconomyReader's DailyBonusList and cDailyBonus's ClaimDay. The claim
 * day is 1-based, so day N maps to list and cell index N - 1. Each card is marked by comparing its
 * day with the claim day.
 */
using System.Collections.Generic;
using UnityEngine;

public class vDailyBonus
{
    private rDailyBonus viewReferences;
    private GameObject viewObject;
    private int claimDayNumber;

    public void Open()
    {
        // cDailyBonus.Close is registered with the view stack as this view's close callback.
        viewObject = Singleton<cViewStack>.Instance.CreateView("DailyBonus", GameState.GamePlay, Singleton<cDailyBonus>.Instance.Close, ViewScreenType.FullScreenMenu, Layer.Top, false);
        cUtils.ResetRectTranformOffset(viewObject);
        viewReferences = viewObject.GetComponent<rDailyBonus>();

        Singleton<cAnimation>.Instance.PlayPunchAnimation(viewReferences.uiContainer, 0.15f);
        PopulateDailyBonus();
    }

    public void Close()
    {
        if (viewObject == null)
        {
            return;
        }

        // Clearing viewObject first makes a second Close return early while the closing animation
        // is still running; the object is destroyed only in the animation callback.
        viewObject = null;
        Singleton<cAnimation>.Instance.PlayPunchAnimation(viewReferences.uiContainer, 0.15f, delegate (){
            GameObject.Destroy(viewReferences.gameObject);
        });
    }

    private void PopulateDailyBonus()
    {
        claimDayNumber = Singleton<cDailyBonus>.Instance.ClaimDay;
        PopulateCurrentDailyBonusReward();
        PopulateDailyBonusRewards();
    }

    private void PopulateCurrentDailyBonusReward()
    {
        int todaysIndex = claimDayNumber - 1;
        mDailyBonus currentBonus = Singleton<cEconomyReader>.Instance.DailyBonusList[todaysIndex];
        viewReferences.currentRward.SetRewardData(viewReferences.rewardCells[todaysIndex].icon, currentBonus);
    }

    private void PopulateDailyBonusRewards()
    {
        List<mDailyBonus> dailyBonusList = Singleton<cEconomyReader>.Instance.DailyBonusList;
        // The loop runs over the cells, so DailyBonusList needs at least as many entries as there
        // are cells.
        for (int i = 0; i < viewReferences.rewardCells.Length; i++)
        {
            rDailyBonusCard cell = viewReferences.rewardCells[i];
            mDailyBonus model = dailyBonusList[i];
            cell.SetDay(model.Day);

            UpdateDailyBonusCardState(cell, model.Day);
        }
    }

    private void UpdateDailyBonusCardState(rDailyBonusCard card, int day)
    {
        // With a claim day of 3, days 1 and 2 show as claimed, day 3 is current and later days are
        // coming.
        if (claimDayNumber > day)
        {
            card.SetRewardClaimedState();
        }
        else if (claimDayNumber == day)
        {
            card.SetCurrentRewardState();
        }
        else
        {
            card.SetComingRewardState();
        }
    }

    public Sprite GetRewardIcon(int day)
    {
        int dayIndex = day - 1;
        return viewReferences.rewardCells[dayIndex].icon.sprite;
    }

}
