/*
 * Builds and tears down the market dialog. Open creates the view through cViewStack with
 * cMarket.Close as its close callback and fills the super cash and boost buttons from
 * cEconomyReader. It then scrolls to the requested section and subscribes UpdateCash to the
 * once-per-second tick. Close unsubscribes and plays a closing punch animation ending in
 * DestoryUIObjects, which destroys the object and clears the references so a second Close returns
 * early.
 */
using UnityEngine;
using DG.Tweening;
using ProductManagementSDK;
using System.Collections.Generic;
using System;

public class vMarket
{
    GameObject marketObject = null;
	rMarket superCashMarketRefereces = null;

    private List<mMarketItem> marketItemsList;
    private List<IPremiumBoost> premiumBoostList;

    public void Open(int type)
    {
        cGameAudio.Instance.PlaySFX(kAudio.SFX.MenuOpen);

        this.marketObject = cViewStack.Instance.CreateView("Market", GameState.GamePlay, cMarket.Instance.Close, ViewScreenType.Dialog, Layer.Medium, false);
        cUtils.ResetRectTranformOffset(marketObject);
        this.superCashMarketRefereces = this.marketObject.GetComponent<rMarket>();

		cAnimation.Instance.PlayPunchAnimation(this.superCashMarketRefereces.superCashMarketUITransform, 0.15f);

        this.marketItemsList = cEconomyReader.Instance.MarketItemsList;
        this.premiumBoostList = cEconomyReader.Instance.PremiumBoosts;

        UpdateCash();
        PopulateMarketItems();
        HandleScrollMarket(type);

        PMSServerController.SharedInstance().SendEvent(PMSEventName.UIOpenMarket, string.Empty, 0, 0, string.Empty);

        cUtils.OnEverySecond += UpdateCash;
    }

    /// <summary>
    /// Turns the first boost button into a free tutorial reward: a new EarningMultiplier boost
    /// lasting 3600 seconds. Its click grants the boost, unlocks the Market HUD button and closes
    /// the market, replacing the normal purchase handler.
    /// </summary>
    public void ShowTutorial()
    {
        IPremiumBoost boostModel = new mPremiumBoost(0, BoostType.EarningMultiplier, (float)TimeSpan.FromHours(1.0).TotalSeconds, 2.0f, 0, 1);

        rMarketItem buyFreeBoostItem = superCashMarketRefereces.boostMarketItems[0];
        this.superCashMarketRefereces.freeBoostText.gameObject.SetActive(true);

        cUtils.AddTutorialArrow(buyFreeBoostItem.transform, 30);
        // Scrolls to normalized position 0, the bottom of the list.
        superCashMarketRefereces.marketScrollRect.DOVerticalNormalizedPos(0, 0.5f);
        buyFreeBoostItem.MakeTutorialBoostItem(() =>
        {
            cPremiumBoosts.Instance.RewardFreeBoost(boostModel);
            cMasterPrefs.Instance.UnLockHudView(HudUnlockButtonType.Market);
            cMarket.Instance.Close();
        });
    }

    /// <summary>
    /// Shows super cash and total coins; runs once on Open and then every second.
    /// </summary>
    private void UpdateCash()
    {
		this.superCashMarketRefereces.superCashText.text = cUtils.Instance.GetUICurrency(cPlayer.Instance.SuperCash);
        this.superCashMarketRefereces.coinsText.text = cUtils.Instance.GetUICurrency(cPlayer.Instance.GetTotalCoins());
    }

    /// <summary>
    /// Type 1 scrolls to the bottom (0); any other value, including cMarket's default of -1,
    /// scrolls to the top (1).
    /// </summary>
    private void HandleScrollMarket(int type)
    {
        float endVal = 1; // Super Cash

        if (type == 1)
        {
            endVal = 0;
        }

        superCashMarketRefereces.marketScrollRect.DOVerticalNormalizedPos(endVal, 0.5f);
    }

    public void Close()
    {
		if (this.superCashMarketRefereces == null)
		{
		    return;
		}

        cUtils.OnEverySecond -= UpdateCash;

        cGameAudio.Instance.PlaySFX(kAudio.SFX.MenuClose);

        cAnimation.Instance.PlayPunchAnimation(this.superCashMarketRefereces.superCashMarketUITransform, 0.10f, this.DestoryUIObjects);
        PMSServerController.SharedInstance().SendEvent(PMSEventName.UIClosedMarket, string.Empty, 0, 0, string.Empty);
    }

    public void DestoryUIObjects()
    {
        UnityEngine.Object.Destroy(this.marketObject);
        this.superCashMarketRefereces = null;
    }

    /// <summary>
    /// Both loops run over the view's button arrays, so marketItemsList, premiumBoostList and
    /// supercashMarketIcons each need at least as many entries as there are buttons.
    /// </summary>
    public void PopulateMarketItems()
    {
        for(var i = 0; i < this.superCashMarketRefereces.supercashMarketItems.Length; i++)
        {
            this.superCashMarketRefereces.supercashMarketItems[i].cashAmountTxt.text = cUtils.Instance.GetUICurrency(this.marketItemsList[i].Amount, true);
            string localisedPrice = cInappHelper.Instance.GetLocalisedItemPrice(this.marketItemsList[i].BundleName);

            this.superCashMarketRefereces.supercashMarketItems[i].priceTxt.text = localisedPrice;
            this.superCashMarketRefereces.supercashMarketItems[i].Index = i;
            this.superCashMarketRefereces.supercashMarketItems[i].BundleName = this.marketItemsList[i].BundleName;
            this.superCashMarketRefereces.supercashMarketItems[i].cashIcon.sprite = this.superCashMarketRefereces.supercashMarketIcons[i];
        }

        for (var i = 0; i < this.superCashMarketRefereces.boostMarketItems.Length; i++)
        {
            IPremiumBoost boost = this.premiumBoostList[i];
            rMarketItem marketItem = this.superCashMarketRefereces.boostMarketItems[i];

            marketItem.Index = boost.ID;
            marketItem.priceTxt.text = boost.Cost.ToString();

            if (boost.Type == BoostType.EarningMultiplier)
            {
                marketItem.cashAmountTxt.text = cUtils.Instance.GetUITimeFormat(boost.Time);
            }
            else
            {
                // Other boost types show a coin amount equal to idle cash times the boost Time;
                // for example, 50 idle cash and a Time of 3600 show 180000.
                double refIdleCash = cPlayer.Instance.GetIdleCash();
                marketItem.cashAmountTxt.text = cUtils.Instance.GetUICurrency(refIdleCash * boost.Time);
                marketItem.rewardIcon.sprite = cUtils.Instance.GetCoinSprite();

                int index = (int)cPlayer.Instance.CurrentSelectedContinentID;
                // Three icons per continent: continent index 2 and slot 1 pick icon 7.
                marketItem.cashIcon.sprite = this.superCashMarketRefereces.boostMarketIcons[i + (index * 3)];
            }
		}
    }

    /// <summary>
    /// Sets the header height to 90 and moves the scroll area's top edge down by the same 90, so
    /// the list starts below the header.
    /// </summary>
    public void AdjustForIPhoneX()
    {
        Vector2 tempHeaderSizeDelta = this.superCashMarketRefereces.headerRectTransform.sizeDelta;
        tempHeaderSizeDelta.y = 90;
        this.superCashMarketRefereces.headerRectTransform.sizeDelta = tempHeaderSizeDelta;

        Vector2 tempScrollRectOffsetMax = this.superCashMarketRefereces.marketScrollRect.GetComponent<RectTransform>().offsetMax;
        tempScrollRectOffsetMax.y = -90;
        this.superCashMarketRefereces.marketScrollRect.GetComponent<RectTransform>().offsetMax = tempScrollRectOffsetMax;
    }
}
