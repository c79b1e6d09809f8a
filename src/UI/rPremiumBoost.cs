using UnityEngine;
using UnityEngine.UI;

public class rPremiumBoost : MonoBehaviour
{
	#region Components
	public Transform uiContainer;

	public Button closeButton;
	public Button blockerButton;

	public Transform inventoryScrollContentContainer;

	public rPremiumBoostItem premiumBoostItemPrefab;

	public RectTransform inventoryContainer;

	public GameObject noActiveBoosts;
	public Transform activeBoostsContainers;
	public rActivePremiumBoostItem activePremiumBoostItemPrefab;

	public rPremiumBoostShopItem premiumBoostShopItemPrefab;
    #endregion
    #region UnityMethods
	private void Awake()
	{
		closeButton.onClick.AddListener(CloseButtonClicked);
		blockerButton.onClick.AddListener(CloseButtonClicked);
	}
	#endregion
	#region PrivateMethods
	/// <summary>
	/// Close button clicked
	/// </summary>
	private void CloseButtonClicked()
	{
		Singleton<cPremiumBoosts>.Instance.Close();
	}

	/// <summary>
	/// Manage the state of the active boosts 
	/// </summary>
	/// <param name="show">Show the active boosts</param>
	public void ManageActiveBoostState(bool show)
	{
		//manage the active boosts
		activeBoostsContainers.gameObject.SetActive(show);
		//manage the no active boost text message
		noActiveBoosts.SetActive(!show);
	}
	/// <summary>
	/// Add a cell to the active boost containers
	/// </summary>
	/// <param name="cell">Cell to add</param>
	public void AddActiveBoostCell(Transform cell)
	{
		cell.SetParent(activeBoostsContainers, false);
	}
	/// <summary>
	/// Update the inventory container dimensions
	/// </summary>
	public void UpdateInventoryContainerDimension()
	{
		//shrink the inventory container if there are more than 3 active boosts
		if (GetActiveBoostsCount() > 3)
		{
			//more than 3 active boosts change the container dimensions to fit all
			ShrinkInventoryContainer();
		}
		else
		{
			//restore default inventory values
			RestoreInventoryContainer();
		}
	}
	/// <summary>
	/// Get the active boosts count
	/// </summary>
	/// <returns>Active boosts count</returns>
	private int GetActiveBoostsCount()
	{
		int activeBoosts = 0;
		for(int i = 0; i < activeBoostsContainers.childCount; i++)
		{
			if(activeBoostsContainers.GetChild(i).gameObject.activeInHierarchy)
			{
				activeBoosts++;
			}
		}
		return activeBoosts;
	}
	/// <summary>
	/// Shrink the inventory container by increasing the dimensions and reposition it
	/// </summary>
	private void ShrinkInventoryContainer()
	{
		inventoryContainer.sizeDelta = new Vector2(0f, 360f);
		inventoryContainer.anchoredPosition = new Vector2(0f, -380f);
	}
	/// <summary>
	/// Restore the inventory container by restoring the default values and position
	/// </summary>
	private void RestoreInventoryContainer()
	{
		inventoryContainer.sizeDelta = new Vector2(0f, 510f);
		inventoryContainer.anchoredPosition = new Vector2(0f, -230f);
    }
    #endregion
}
