/*
 * Builds and refreshes the premium boost dialog. Open creates the view through cViewStack, with
 * cPremiumBoosts.Instance.Close as its close callback. It then fills two areas: active boost cells
 * keyed by multiplier, which show countdowns, and inventory cells, sorted by ID, for boosts the
 * player still holds. While the dialog is open, UpdateActiveBoostTimers runs on
 * cUtils.OnEverySecond, and Close removes that handler before destroying the view. Outside code
 * calls the public Update methods to add an active cell or refresh one inventory cell after a
 * boost changes.
 */
using System;
using TMPro;
using DG.Tweening;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using System.Collections.Generic;

public class vPremiumBoost
{
    private rPremiumBoost viewRefs;
    private List<rPremiumBoostItem> boostInventoryCells = null;
    /// <summary>
    /// Keyed by the multiplier as an int, so there is one active cell per multiplier.
    /// Dictionary.Add throws on a key already present, which is why UpdateActiveBoosts checks
    /// ContainsKey first.
    /// </summary>
    private Dictionary<int, rActivePremiumBoostItem> activeBoostCells = null;

    private GameObject tutorialArrow;

    #region Dialog operations

    public void Open()
    {
        GameObject view = cViewStack.Instance.CreateView("PremiumBoost", GameState.GamePlay, cPremiumBoosts.Instance.Close, ViewScreenType.Dialog);
        this.viewRefs = view.GetComponent<rPremiumBoost>();
        cAnimation.Instance.PlayPunchAnimation(this.viewRefs.uiContainer, 0.15f);
        boostInventoryCells = new List<rPremiumBoostItem>();
        activeBoostCells = new Dictionary<int, rActivePremiumBoostItem>();
        PopulatePremiumBoosts();
        // Subscribed after the cells exist, so the first tick finds them. Close must unsubscribe,
        // or the static event would keep calling into this destroyed view.
        cUtils.OnEverySecond += UpdateActiveBoostTimers;
    }
    public void ShowTutorial()
    {
        // Only the first inventory cell gets the arrow. Tapping that cell removes the arrow and
        // unlocks the Inventory HUD button. With no cells, nothing happens.
        if (boostInventoryCells.Count > 0)
        {
            tutorialArrow = cUtils.AddTutorialArrow(boostInventoryCells[0].transform, 30f);
            boostInventoryCells[0].ItemButton.onClick.AddListener(() => {
                RemoveTutorialArrow();
                cMasterPrefs.Instance.UnLockHudView(HudUnlockButtonType.Inventory);
            });
        }
    }
    public void RemoveTutorialArrow()
    {
        if(tutorialArrow != null)
        {
            GameObject.Destroy(tutorialArrow);
        }
    }
    public void Close()
    {
        // Returns early if Open never ran.
        if (viewRefs == null)
        {
            return;
        }
        cUtils.OnEverySecond -= UpdateActiveBoostTimers;
        GameObject.Destroy(viewRefs.gameObject);
    }

    #endregion

    #region View Operation

    private void PopulatePremiumBoosts()
    {
        PopulateActivePremiumBoosts();
        PopulatePremiumBoostsInventory();
    }

    private void PopulateActivePremiumBoosts()
    {
        List<mPlayerPremiumBoost> activebBoosts = cPlayer.Instance.ActivePremiumBoosts;
        float totalBoostTime = 0;

        foreach(mPlayerPremiumBoost boost in activebBoosts)
        {
            int boostRemainingTime = boost.BoostRemainingTime;
            // Boosts with no time left get no cell. The summed remaining time only decides whether
            // the active panel is shown.
            if(boostRemainingTime > 0)
            {
                AddActiveBoostCell(boost);
                totalBoostTime += boostRemainingTime;
            }
        }
        viewRefs.ManageActiveBoostState(totalBoostTime > 0);
        viewRefs.UpdateInventoryContainerDimension();
    }

    public void UpdateActiveBoosts(mPremiumBoost boost)
    {
        // A cell is added only when none exists for this multiplier and the player has a matching
        // boost in the premium boost inventory.
        if(!activeBoostCells.ContainsKey((int)boost.Multiplier))
        {
            mPlayerPremiumBoost pBoost = cPlayer.Instance.FindInPremiumBoostInventory(boost.Multiplier);
            if(pBoost != null)
                AddActiveBoostCell(pBoost);  
        }
        ActiveBoostPanelView();
        viewRefs.UpdateInventoryContainerDimension();
    }

    private void AddActiveBoostCell(mPlayerPremiumBoost boostModel)
    {
        rActivePremiumBoostItem cell = GameObject.Instantiate<rActivePremiumBoostItem>(viewRefs.activePremiumBoostItemPrefab);
        viewRefs.AddActiveBoostCell(cell.transform);

        FillActiveBoostRowData(cell, boostModel);
        cell.gameObject.SetActive(true);
        // The key is BoostMultiplier, the same value as the (int)boost.Multiplier lookups in
        // UpdateActiveBoosts.
        activeBoostCells.Add(boostModel.BoostMultiplier, cell);
    }

    void UpdateActiveBoostTimers()
    {
        List<mPlayerPremiumBoost> activebBoosts = cPlayer.Instance.ActivePremiumBoosts;
        float totalBoostTime = 0;

        foreach (mPlayerPremiumBoost boost in activebBoosts)
        {
            // Only boosts that already have a cell are updated and counted. A boost activated
            // elsewhere appears only after UpdateActiveBoosts adds its cell.
            if (activeBoostCells.ContainsKey(boost.BoostMultiplier))
            {
                UpdateActiveBoostCellTimer(activeBoostCells[boost.BoostMultiplier], boost);
                totalBoostTime += boost.BoostRemainingTime;
            }
        }
        viewRefs.ManageActiveBoostState(totalBoostTime > 0);
        viewRefs.UpdateInventoryContainerDimension();
    }

    /// <summary>
    /// Sums time the same way as the timer tick, but leaves the cell text untouched.
    /// </summary>
    private void ActiveBoostPanelView()
    {
        List<mPlayerPremiumBoost> activebBoosts = cPlayer.Instance.ActivePremiumBoosts;
        float totalBoostTime = 0;

        foreach (mPlayerPremiumBoost boost in activebBoosts)
        {
            if (activeBoostCells.ContainsKey(boost.BoostMultiplier))
            {
                totalBoostTime += boost.BoostRemainingTime;
            }
        }

        viewRefs.ManageActiveBoostState(totalBoostTime > 0);
    }

    private void FillActiveBoostRowData(rActivePremiumBoostItem cell, mPlayerPremiumBoost boostModel)
    {
        cell.boostIcon.sprite = GetActiveBoostSprite(boostModel.BoostMultiplier);
        UpdateActiveBoostCellTimer(cell, boostModel);
    }

    private void UpdateActiveBoostCellTimer(rActivePremiumBoostItem cell, mPlayerPremiumBoost boostModel)
    {
        cell.timerText.text = cUtils.Instance.GetUITimeFormat(boostModel.BoostRemainingTime);
        // A cell whose time reaches 0 is hidden but stays in the dictionary. The next tick shows
        // it again if that multiplier gets time once more.
        cell.gameObject.SetActive(boostModel.BoostRemainingTime > 0);
    }

    /// <summary>
    /// The cast truncates toward zero; for example, 2.5 becomes 2.
    /// </summary>
    private Sprite GetActiveBoostSprite(float multiplier)
    {
        return GetActiveBoostSprite((int)multiplier);
    }

    private Sprite GetActiveBoostSprite(int multiplier)
    {
        return cPremiumBoosts.Instance.GetMultiplierBoostIconByMultiplier(multiplier);
    }

    private void PopulatePremiumBoostsInventory()
    {
        List<mPremiumBoost> inventoryBoosts = cPremiumBoosts.Instance.Inventory;
        // OrderBy with ToList returns a new sorted list, so cells follow ID order and the source
        // list is left as it is.
        inventoryBoosts = inventoryBoosts.OrderBy(boost => boost.ID).ToList();

        int totalCells = 6;
        foreach (mPremiumBoost boost in inventoryBoosts)
        {
            if (boost.Count > 0)
            {
                AddInventoryBoostCell(boost);
                totalCells--;
            }
        }
    }

    private void AddInventoryBoostCell(mPremiumBoost boostModel)
    {
        rPremiumBoostItem cell = GameObject.Instantiate<rPremiumBoostItem>(viewRefs.premiumBoostItemPrefab, viewRefs.inventoryScrollContentContainer);
        cell.BoostID = boostModel.ID;
        FillInventoryRowData(cell, boostModel);
        cell.gameObject.SetActive(true);
        boostInventoryCells.Add(cell);
    }

    private void AddShopItemCells(int totalCells)
    {
        // At least one shop cell is made, even for a zero or negative count.
        if(totalCells <= 0)
            totalCells = 1;
        for(int i=0; i<totalCells; i++)
        {
            rPremiumBoostShopItem shopCell = GameObject.Instantiate<rPremiumBoostShopItem>(viewRefs.premiumBoostShopItemPrefab, viewRefs.inventoryScrollContentContainer);
            shopCell.gameObject.SetActive(true);
        }
    }

    private void FillInventoryRowData(rPremiumBoostItem cell, mPremiumBoost boostModel)
    {
        cell.leftText.text = string.Format("{0} left", boostModel.Count);
        // Multiplier boosts show their duration. Other boosts show coins as idle cash × Time; for
        // example, 50 × 600 shows 30000 through GetUICurrency.
        if(boostModel.Type == BoostType.EarningMultiplier)
        {
            cell.rewardText.text = cUtils.Instance.GetUITimeFormat(boostModel.Time);
            cell.boostIcon.sprite = cPremiumBoosts.Instance.GetMultiplierBoostIconByID(boostModel.ID);
        }
        else
        {
            double idleCash = cPlayer.Instance.GetIdleCash();
            cell.rewardText.text = cUtils.Instance.GetUICurrency(idleCash * boostModel.Time);
            cell.boostIcon.sprite = cPremiumBoosts.Instance.GetCoinsBoostIcon(boostModel.ID);
            cell.currencyIcon.sprite = cUtils.Instance.GetCoinSprite();
        }
        // A count of 0 hides the cell but keeps it in boostInventoryCells, so UpdateBoostInventory
        // can refill it later.
        cell.gameObject.SetActive(boostModel.Count > 0);
    }

    public void UpdateBoostInventory(int boostId)
    {
        for (int i = 0; i < boostInventoryCells.Count; i++)
        {
            rPremiumBoostItem cell = boostInventoryCells[i];
            if(cell.BoostID == boostId)
            {
                mPremiumBoost boost = cPremiumBoosts.Instance.FindInventoryBoost(cell.BoostID);
                // If the boost is no longer in the inventory, the cell is hidden rather than
                // destroyed.
                if(boost != null)
                    FillInventoryRowData(cell, boost);
                else
                    cell.gameObject.SetActive(false);
            }
        }
    }

    #endregion
}
