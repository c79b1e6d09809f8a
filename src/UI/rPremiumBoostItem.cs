using UnityEngine;
using UnityEngine.UI;

public class rPremiumBoostItem : MonoBehaviour
{
    /// <summary>
    /// The boost ID of the button
    /// </summary>
    public int BoostID
    {
        get;
        set;
    }
    #region Components
    /// <summary>
    /// Reward text
    /// </summary>
    public Text rewardText;
    /// <summary>
    /// Boost icon
    /// </summary>
    public Image boostIcon;
    /// <summary>
    /// Currency icon
    /// </summary>
    public Image currencyIcon;
    /// <summary>
    /// Left boost to purchase text
    /// </summary>
    public Text leftText;
    /// <summary>
    /// Item button
    /// </summary>
    public Button ItemButton;
    #endregion
    #region UnityMethods
    private void Awake()
    {
        ItemButton.onClick.AddListener(BoostItemClicked);
    }
    #endregion
    #region PrivateMethods
    /// <summary>
    /// Item clicked and try to apply a boost to the player
    /// </summary>
    private void BoostItemClicked()
    {
        Singleton<cPremiumBoosts>.Instance.ApplyBoost(BoostID);
    }
    #endregion
}
