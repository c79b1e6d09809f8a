/*
 * Prestige dialog listing one item per region of every unlocked continent. Open creates the
 * "PrestigeMap" view with cPrestige's Close as its callback, builds the items and slides the panel
 * in. Close slides it out and destroys the view from the animation's callback. PopulatePrestigeUI
 * destroys the items it built before and builds them again, so it can be called repeatedly.
 */
using System.Collections.Generic;
using UnityEngine;

public class vPrestige
{
    List<rPrestigeCropItem> prestigeCropItems;
    /// <summary>
    /// Initialised here because PopulatePrestigeUI walks this list even on the first build, while
    /// the crop-item list is created in Open.
    /// </summary>
    List<GameObject> prestigeEmptyItems = new List<GameObject>();
    GameObject prestigeObject;
    rPrestige prestigeReference;

    public void Open()
    {
        prestigeObject = Singleton<cViewStack>.Instance.CreateView("PrestigeMap", GameState.GamePlay, Singleton<cPrestige>.Instance.Close, ViewScreenType.Dialog, Layer.Medium);

        prestigeReference = prestigeObject.GetComponent<rPrestige>();
        prestigeCropItems = new List<rPrestigeCropItem>();

        PopulatePrestigeUI();

        // Close plays the reverse animation with the same 0.15 and the -210/0 pair swapped.
        Singleton<cAnimation>.Instance.PlayAnimation(AnimationType.LeftToRight , prestigeReference.prestigeUITransform,0.15f , -210f, 0f); 
    }

    public void Close()
    {
        // Guards against Close before Open, when no view exists.
        if (prestigeReference == null)
        {
            return;
        }
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.MenuClose);
        // DestoryUIObjects is passed to the animation as a callback rather than called here, so
        // the view is not destroyed immediately.
        Singleton<cAnimation>.Instance.PlayAnimation(AnimationType.RightToLeft,prestigeReference.prestigeUITransform, 0.15f, 0f, -210f, DestoryUIObjects);
    }

    public void DestoryUIObjects()
    {
        GameObject.Destroy(prestigeObject);
    }

    public void PopulatePrestigeUI()
    {
        // Earlier items and spacers are destroyed first so a repeated call does not duplicate
        // them.
        for (int i = 0; i < prestigeCropItems.Count; i++)
        {
            GameObject.Destroy(prestigeCropItems[i].gameObject);
        }
        prestigeEmptyItems.ForEach(GameObject.Destroy);
        prestigeEmptyItems.Clear();

        prestigeCropItems = new List<rPrestigeCropItem>();

        List<mContinent> unlocknedContinents = Singleton<cPlayer>.Instance.GetUnlockContinents();

        for (int i = 0; i < unlocknedContinents.Count; i++)
        {
            mContinent continent = unlocknedContinents[i];
            for (int j = 0; j < continent.RegionList.Count; j++)
            {
                GameObject prestigeCropItem = GameObject.Instantiate(Resources.Load("PrestigeCropItem", typeof(GameObject)) as GameObject, Vector3.zero, Quaternion.identity, prestigeReference.prestigeFarmParents);
                prestigeCropItem.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);

                rPrestigeCropItem prestigeCropItemReference = prestigeCropItem.GetComponent<rPrestigeCropItem>();
                // IDs come from loop positions: the i-th unlocked continent is taken as
                // ContinentID value i and the j-th region as RegionID value j.
                prestigeCropItemReference.continentID = (ContinentID)i;
                prestigeCropItemReference.regionID = (RegionID)j;
                prestigeCropItemReference.PopulatePrestigeCropItem();
                prestigeCropItemReference.incomeMultiplierTxt.text = "x" + continent.RegionList[j].RegionMultiplier;
                prestigeCropItemReference.idleCashMultiplierTxt.text = Singleton<cUtils>.Instance.GetUICurrency(Singleton<cPlayer>.Instance.GetIdleCash(prestigeCropItemReference.continentID, prestigeCropItemReference.regionID)) + "/s";
                prestigeCropItems.Add(prestigeCropItemReference);

                // The prestige button is disabled once a region has reached prestige index 2 or
                // higher.
                if (continent.RegionList[j].RegionPrestigeIndex >= 2)
                {
                    prestigeCropItemReference.prestigeBtn.interactable = false;
                }
            }


            // Each continent with more than four regions gets one empty spacer item after its crop
            // items.
            if (continent.RegionList.Count > 4)
            {
                GameObject prestigeEmptyItem = GameObject.Instantiate(Resources.Load("PrestigeEmptyCrop", typeof(GameObject)) as GameObject, Vector3.zero, Quaternion.identity, prestigeReference.prestigeFarmParents);
                prestigeEmptyItem.GetComponent<RectTransform>().localPosition = new Vector3(0f, 0f, 0f);
                prestigeEmptyItems.Add(prestigeEmptyItem);
            }
        }

        int activeCount = prestigeCropItems.Count;
        // Adds one row for every five items. Example: 12 items give 12 + 2 = 14 rows, so the
        // content is 14 × 125 = 1750 high.
        int rows = activeCount + (activeCount / 5);

        prestigeReference.contentTransform.sizeDelta = new Vector2(-18f, rows * 125f);
    }
}
