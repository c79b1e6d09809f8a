/*
 * One stat row of the upgrade panel; on Awake its coin icon takes the shared sprite from cUtils.
 */
using UnityEngine;
using UnityEngine.UI;

public class rUpgradeProperty : MonoBehaviour
{
    public Text headingTxt;
    public Text valuePerSecondTxt;
    public Text upgradeValueTxt;
    public Image coinImg;
    public Image symbolImg;

    #region Monobehaviour
    public void Awake()
    {
        coinImg.sprite = Singleton<cUtils>.Instance.GetCoinSprite();
    }
    #endregion
}
