/*
 * Shows the prestige dialog for one region on the map. Open creates the view through cViewStack
 * with cPrestigeFarm.Close as its close callback, plays an opening punch and fills in the text.
 * Close plays a closing punch that ends by destroying the object.
 */
using UnityEngine;

public class vPrestigeFarm
{
    GameObject prestigeFarmObject = null;
    rPrestigeFarm prestigeFarmReference = null;

    public void Open(ContinentID continentID, RegionID regionID, int prestigeIndex)
    {
        cGameAudio.Instance.PlaySFX(kAudio.SFX.MenuOpen);

        this.prestigeFarmObject = cViewStack.Instance.CreateView("PrestigeFarm", GameState.Map, cPrestigeFarm.Instance.Close, ViewScreenType.Dialog, Layer.Medium, false);
        this.prestigeFarmReference = this.prestigeFarmObject.GetComponent<rPrestigeFarm>();

        cAnimation.Instance.PlayPunchAnimation(this.prestigeFarmReference.prestigeFarmUITransform, 0.15f);
        this.PopulatePrestigeInformation(continentID, regionID, prestigeIndex);
    }

    public void Close()
    {
        if (this.prestigeFarmReference == null)
        {
            return;
        }

        cGameAudio.Instance.PlaySFX(kAudio.SFX.MenuClose);

        cAnimation.Instance.PlayPunchAnimation(this.prestigeFarmReference.prestigeFarmUITransform, 0.10f, this.DestoryUIObjects);
	}

    public void DestoryUIObjects()
    {
        Object.Destroy(this.prestigeFarmObject);
    }

    private void PopulatePrestigeInformation(ContinentID continentID, RegionID regionID, int index)
    {
        mRegionUnlockInfo unlockInfo = cPlayer.Instance.GetRegionUnlockInfo(continentID, regionID);

        // Fills in only when a next prestige step exists. Example: with 3 entries, index 1 shows
        // entries 1 and 2, while index 2 leaves the dialog unfilled.
        if(unlockInfo.RegionPrestigeList.Count > index + 1)
        {
            // Multipliers show as the raw number with an x suffix, current step first and then the
            // next one.
            this.prestigeFarmReference.currentIncomeMultiplierTxt.text = unlockInfo.RegionPrestigeList[index].RegionMultiplier + "x";
            this.prestigeFarmReference.updatedIncomeMultiplierTxt.text = unlockInfo.RegionPrestigeList[index + 1].RegionMultiplier + "x";

            this.prestigeFarmReference.prestigeCashRewardTxt.text = kGame.kPrestigeSuperCashReward.ToString();
            this.prestigeFarmReference.prestigePriceTxt.text = cUtils.Instance.GetUICurrency(unlockInfo.RegionPrestigeList[index + 1].UnlockCost);

            // Copies the region and step onto the reference component.
            this.prestigeFarmReference.continentID = continentID;
            this.prestigeFarmReference.regionID = regionID;
            this.prestigeFarmReference.prestigeIndex = index;
        }
    }
}
