/*
 * Fills one prestige row for the region given by continentID and regionID. It reads the row's
 * state from Singleton<cPlayer>.Instance and its sprites and currency text from
 * Singleton<cUtils>.Instance. Both IDs must be set before PopulatePrestigeCropItem runs, and
 * pressing the row's button sends the same IDs to Singleton<cPrestige>.Instance.
 */
using UnityEngine.UI;
using UnityEngine.Events;

public class rPrestigeCropItem : UnityEngine.MonoBehaviour {

    public Text incomeMultiplierTxt;
    public Text idleCashMultiplierTxt;
    public Text prestigeBtnTxt;
    public UnityEngine.UI.Image coinIconImg;
    public UnityEngine.UI.Image cropIconImg;
    public Button prestigeBtn;
    public ContinentID continentID;
    public RegionID regionID;

    public void Awake()
    {
        prestigeBtn.onClick.AddListener(PrestigeButtonPressed);
    }
    
    public void PopulatePrestigeCropItem()
    {
        mRegion currentRegion = Singleton<cPlayer>.Instance.GetRegion(continentID,regionID);
        mRegionUnlockInfo regionUnlockInformation = Singleton<cPlayer>.Instance.GetRegionUnlockInfo(continentID, regionID);

        // With four prestige entries, an index of 3 or more marks the last level, so the button is
        // hidden; nothing here shows it again.
        if(currentRegion.RegionPrestigeIndex >= regionUnlockInformation.RegionPrestigeList.Count - 1)
        {
            prestigeBtn.interactable = false;
            prestigeBtn.gameObject.SetActive(false);
        }

        coinIconImg.sprite = Singleton<cUtils>.Instance.GetCoinSprite(continentID);
        cropIconImg.sprite = Singleton<cUtils>.Instance.GetCropSingleSprite(continentID, regionID);
        cropIconImg.SetNativeSize();
        incomeMultiplierTxt.text = currentRegion.RegionMultiplier+"x";
        idleCashMultiplierTxt.text = Singleton<cUtils>.Instance.GetUICurrency(Singleton<cPlayer>.Instance.GetIdleCash(continentID, regionID));
    }
    
    void PrestigeButtonPressed()
    {
        Singleton<cPrestige>.Instance.PrestigeButtonPressed(continentID,regionID);
    }
}
