using Facebook.Unity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ProductManagementSDK;
public class cPremiumBoosts : Singleton<cPremiumBoosts>
{
	private vPremiumBoost view;

	#region Accessors
	public List<mPremiumBoost> Inventory
	{
		get
		{
			return Singleton<cMasterPrefs>.Instance.PremiumBoostsInventory;
		}
	}
	#endregion
	#region PublicMethods

	/// <summary>
	/// Open the inventory screen
	/// </summary>
	public void Open()
	{
		view = new vPremiumBoost();
		view.Open();
		//show tooltip if the player is still a newbie
		if (!Singleton<cMasterPrefs>.Instance.IsHudViewunLocked(HudUnlockButtonType.Inventory))
		{
			view.ShowTutorial();
		}
		PMSServerController.SharedInstance().SendEvent(PMSEventName.UIOpenInventory, string.Empty, 0, 0, string.Empty);
        Singleton<cAnalytics>.Instance.SendEvent("InventoryOpen");
        Singleton<cGameAnalytics>.Instance.SendDesignEvent("InventoryOpen");
    }

	/// <summary>
	/// Close the inventory screen
	/// </summary>
	public void Close()
	{
		if (view == null)
			return;

		view.Close();

		//arrow pointing toward inventory will only appear after the market unlocked and inventory is still lock
		if (Singleton<cMasterPrefs>.Instance.IsHudViewunLocked(HudUnlockButtonType.Market) && !Singleton<cMasterPrefs>.Instance.IsHudViewunLocked(HudUnlockButtonType.Inventory))
		{
			//show tutorial arrow pointing toward inventory button
			Singleton<cHUD>.Instance.ShowHUDTutorialArrow(HudUnlockButtonType.Inventory);
		}

		PMSServerController.SharedInstance().SendEvent(PMSEventName.UIClosedInventory, string.Empty, 0, 0, string.Empty);
	}

	/// <summary>
	/// Shop button clicked on the inventory or on the active boost screen
	/// </summary>
	public void ShopButtonClicked()
	{
		Close();
		Singleton<cMarket>.Instance.Open(1);
	}

	/// <summary>
	/// Buy boost from the shop screen
	/// </summary>
	/// <param name="boostItemIndex">Index of the boost inside the boosts list</param>
	public void BuyBoost(int boostItemIndex)
	{
		IPremiumBoost boost = Singleton<cEconomyReader>.Instance.PremiumBoosts[boostItemIndex];

		//show confrimation message for buy
		ShowConfirmationDialog(boost);            
	}

	/// <summary>
	/// Reward free boost
	/// </summary>
	/// <param name="multiplier">Multiplier of the boost unlocked</param>
	public void RewardFreeBoost(int multiplier)
	{
		IPremiumBoost boost = Singleton<cEconomyReader>.Instance.PremiumBoosts.Find(x => x.Multiplier == multiplier);
		if (boost != null)
		{
			RewardFreeBoost(boost);
		}
	}

	/// <summary>
	/// Reward free boost
	/// </summary>
	/// <param name="boost">The boost item unlocked</param>
	public void RewardFreeBoost(IPremiumBoost boost)
	{
		AddBoostToInventory(boost);
	}

	/// <summary>
	/// Buy a boost
	/// </summary>
	/// <param name="boost">Boost item clicked</param>
	private void BuyBoost(IPremiumBoost boost)
	{
		//check if player have enough gems to buy the boost
		if (boost.Cost <= Singleton<cPlayer>.Instance.SuperCash)
		{
			//subtract the gems cost from the player
			Singleton<cPlayer>.Instance.SubtractSuperCash(boost.Cost);

			//add the boost to the inventory
			AddBoostToInventory(boost);

			//play some SFX
			Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.HireManager);
			//show floater text
			Singleton<cCommonDialog>.Instance.ShowFloater("Boost Added to Inventory!");

			//send analytics data
			if (boost.Type == BoostType.EarningMultiplier)
			{
				Singleton<cGameAnalytics>.Instance.SendGemsResourceSinkEvent(boost.Cost, "PremiumBoost", "Boost" + boost.ID);
			}
			else
			{
				Singleton<cGameAnalytics>.Instance.SendGemsResourceSinkEvent(boost.Cost, "PremiumBoost", "CoinBoost" + boost.ID);
			}
		}
		else
		{
			//show floater not enough gems
			Singleton<cCommonDialog>.Instance.ShowFloater("Not Enough Gems!");
		}
	}

	/// <summary>
	/// Show the buy confirmation dialog
	/// </summary>
	/// <param name="boost">Boost to buy</param>
	private void ShowConfirmationDialog(IPremiumBoost boost)
	{
		//format the boost time
		string time = Singleton<cUtils>.Instance.GetUITimeFormat(boost.Time);
		//compose confirmation message
		string message = "Are you sure you want to buy ";
		message += (boost.Type == BoostType.EarningMultiplier)
			? string.Format("a {0}x Earinng Boost for {1} in all farms?",
				boost.Multiplier, time)
			: string.Format("{0} Earnings instantly?", time);

		//show confirmation dialog
		Singleton<cCommonDialog>.Instance.ShowCommonDialog(
			string.Format("Confirmation", boost.Multiplier),
			message,
			Resources.Load<Sprite>(string.Format("BoostIcon{0}", boost.ID + 1)),
			boost.Cost.ToString(),
			Resources.Load<Sprite>("Gem"),
			null,
			delegate { BuyBoost(boost); });
	}

	/// <summary>
	/// Apply a boost to the player
	/// </summary>
	/// <param name="boostID">ID of the boost to apply</param>
	public bool ApplyBoost(int boostID)
	{                
		//check if the player is able to add a boost
		//player should have the boost inside the inventory
		mPremiumBoost boost = FindInventoryBoost(boostID);
		if (boost != null)
		{
			//add the boost to the player
			Singleton<cGameplay>.Instance.ApplyPremiumBoost(boost);
			RemoveBoostFromInventory(boost);

			//update inventory UI
			view.UpdateBoostInventory(boostID);
			//update inventory UI
			if (boost.Type == BoostType.EarningMultiplier)
			{
				vPremiumBoostItemView.Show(boost, null);
				//update the active boosts
				view.UpdateActiveBoosts(boost);
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Add boost to the inventory
	/// </summary>
	/// <param name="boost">Boost to add</param>
	private void AddBoostToInventory(IPremiumBoost boost)
	{
		mPremiumBoost mainBoost = FindInventoryBoost(boost.ID);
		if (mainBoost != null)
		{
			// the boost exists already increase the count
			mainBoost.Count += 1;
		}
		else
		{
			// we don't have one so create a new item 
			mPremiumBoost newBoost = new mPremiumBoost(boost.ID, boost);
			Inventory.Add(newBoost);
		}

		//save the inventory pref
		SaveInventory();
	}

	/// <summary>
	/// Remove a boost from the inventory
	/// </summary>
	/// <param name="boost">Boost to remove</param>
	private void RemoveBoostFromInventory(mPremiumBoost boost)
	{
		mPremiumBoost mainBoost = FindInventoryBoost(boost.ID);

		// reduce ammount
		mainBoost.Count -= 1;

		//save the inventory pref
		SaveInventory();
	}

	/// <summary>
	/// Save the inventory list to pref
	/// </summary>
	private void SaveInventory()
	{
		Singleton<cMasterPrefs>.Instance.SavePremiumBoostsInventory();
	}
	/// <summary>
	/// Find a boost inside the inventory and return the reference
	/// </summary>
	/// <param name="boost">Boost to find</param>
	/// <returns>The reference of the boost if found</returns>
	public mPremiumBoost FindInventoryBoost(mPremiumBoost boost)
	{
		return FindInventoryBoost(boost.ID);
	}

	public mPremiumBoost FindInventoryBoost(int boostID)
	{
		foreach (mPremiumBoost item in Inventory)
		{
			if (item.ID == boostID)
				return item;
		}
		return null;
	}
    /// <summary>
    /// Get the multiplier icon sprite from the resource folder
    /// </summary>
    /// <param name="boostID">ID of the boost to get the sprite from</param>
    /// <returns>The sprite reference</returns>
    public Sprite GetMultiplierBoostIconByID(int boostID)
    {
        //we assume that the sprite to load is already set
        return Resources.Load<Sprite>(string.Format("BoostIcon{0}", boostID + 1));
    }
    /// <summary>
    /// Get the multiplier icon sprite from the resource folder
    /// </summary>
    /// <param name="multiplier">Multiplier of the boost to get the sprite from</param>
    /// <returns>The sprite reference or null if multiplier doesn't match any registered boost multiplier type</returns>
    public Sprite GetMultiplierBoostIconByMultiplier(int multiplier)
    {
        //we assume that the sprite to load is already set
        int id = -1;
        switch(multiplier)
        {
            case 2: id = 0; break;
            case 4: id = 2; break;
            case 10: id = 3; break;
            case 50: id = 5; break;
            default: return null;
        }

        return GetMultiplierBoostIconByID(id);
    }
    /// <summary>
    /// Get the coins boosts icon sprite from the resource folder
    /// </summary>
    /// <param name="boostID">ID of the boost to get the sprite from</param>
    /// <returns>The sprite reference</returns>
    public Sprite GetCoinsBoostIcon(int boostID)
    {
        int continent = (int)Singleton<cMasterPrefs>.Instance.CurrentContinentID;

        //we assume that the sprite to load is already set
        return Resources.Load<Sprite>(string.Format("BoostIcon{0}_{1}", boostID + 1, continent));
    }
    #endregion
}
