using UnityEngine;
using UnityEngine.UI;

public class rPremiumBoostShopItem : MonoBehaviour
{
	/// <summary>
	/// Shop button reference
	/// </summary>
	public Button shopButton;
	#region UnityMethods
	private void Awake()
	{
		shopButton.onClick.AddListener(ShopButtonClicked);
	}
	#endregion
	#region PrivateMethods
	/// <summary>
	/// Shop button clicked
	/// </summary>
	private void ShopButtonClicked()
	{
		Singleton<cPremiumBoosts>.Instance.ShopButtonClicked();
	}
	#endregion
}
