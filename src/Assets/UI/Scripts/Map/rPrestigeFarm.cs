/*
 * Drives the confirm panel for prestiging one farm. Awake gives both coin images the default coin
 * sprite and wires the buttons. Prestige sends continentID, regionID and prestigeIndex to
 * Singleton<cPrestigeFarm>.Instance, while close and the blocker both call its Close.
 */
using UnityEngine.UI;
using UnityEngine.Events;

public class rPrestigeFarm : UnityEngine.MonoBehaviour {

    public UnityEngine.Transform prestigeFarmUITransform;
    public Button blockerBtn;
    public Text currentIncomeMultiplierTxt;
    public Text updatedIncomeMultiplierTxt;
    public Text prestigeCashRewardTxt;
    public Image coinIconImg;
    public Text prestigePriceTxt;
    public Button prestigeBtn;
    public Button closeBtn;
    public ContinentID continentID;
    public RegionID regionID;
    /// <summary>
    /// This value is sent unchanged with each prestige press, so it must be set before the button
    /// can be used.
    /// </summary>
    public int prestigeIndex;
    public Image costCoinImg;

    public void Awake()
    {
        coinIconImg.sprite = Singleton<cUtils>.Instance.GetCoinSprite();
        costCoinImg.sprite = Singleton<cUtils>.Instance.GetCoinSprite();
        prestigeBtn.onClick.AddListener(PrestigeButtonPressed);
        closeBtn.onClick.AddListener(CloseButtonPressed);
        blockerBtn.onClick.AddListener(CloseButtonPressed);
    }

    public void PrestigeButtonPressed()
    {
        Singleton<cPrestigeFarm>.Instance.PrestigeButtonPressed(continentID, regionID, prestigeIndex);
    }

    public void CloseButtonPressed()
    {
        Singleton<cPrestigeFarm>.Instance.Close();
    }
}
