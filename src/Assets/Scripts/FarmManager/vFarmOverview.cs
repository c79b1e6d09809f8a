/*
 * Builds and fills the farm overview dialog. Open creates the view through cViewStack with
 * cFarmOverview.Close as its close callback, plays a punch animation and wires the blocker, close
 * and activate-all buttons, the first two also routing to cFarmOverview.Close. PopulateManagerData
 * then instantiates one row per mFarmOverview model, fills it by whether a manager is assigned and
 * resizes the scroll content. Activate-all leads, after a one-time explanation dialog, to a
 * rewarded ad whose completion goes to the view's OnRewardedVideoComplete.
 */
using UnityEngine.UI;
using UnityEngine;

public class vFarmOverview
{
    /// <summary>
    /// Component on the created view holding its UI references; null until Open runs, which Close
    /// checks.
    /// </summary>
    private rFarmOverview viewRefs;

    public void Open()
    {
        GameObject viewObj = cViewStack.Singleton.CreateView("FarmOverview", GameState.GamePlay, cFarmOverview.Singleton.Close, ViewScreenType.Dialog, Layer.Top, false);
        viewRefs = viewObj.GetComponent<rFarmOverview>();

        cAnimation.Singleton.PlayPunchAnimation(viewRefs.uiContainer, 0.15f);

        viewRefs.blockerButton.onClick.AddListener(CloseButtonClicked);
        viewRefs.closeButton.onClick.AddListener(CloseButtonClicked);
        viewRefs.activateAllBoostsButton.onClick.AddListener(ActivateAllButtonClicked);
    }

    public void Close()
    {
        if (viewRefs == null)
            return;

        // Destroys the whole dialog, including every row created under its scroll content.
        GameObject.Destroy(viewRefs.gameObject);
    }

    void ActivateAllButtonClicked()
    {
        // The flag is cleared inside the dialog callback just before the ad is shown, so later
        // clicks go straight to ShowAd.
        if(cMasterPrefs.Singleton.GetFirstTimeManagersBoosted())
        {
            Sprite tickSprite = Resources.Load("MissionIcon_8", typeof(Sprite)) as Sprite;
            Sprite adIcon = Resources.Load("videoIcon", typeof(Sprite)) as Sprite;
            cCommonDialog.Singleton.ShowCommonDialog("Boost Managers", "Boosting Managers gives you a massive Income Uplift", tickSprite,
                "Boost Managers", adIcon, null,
                () => {
                    cMasterPrefs.Singleton.SetFirstTimeManagersBoosted(false);
                    ShowAd();
                });
        }
        else
        {
            ShowAd();
        }
    }

    private void ShowAd()
    {
        // Checks run in order, connectivity first and ad availability second, each showing a
        // dialog and stopping before any ad call.
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            cCommonDialog.Singleton.ShowCommonDialog("No Internet!", "Please connect to internet.", null, "OK", null, null);
            return;
        }

        if(!cAds.Singleton.IsAdsAvaiable)
        {
            cCommonDialog.Singleton.ShowCommonDialog("No Ads Available!", "Ads are not available. Please Try Again.", null, "OK", null, null);
            return;
        }

        // Two ad calls follow: a video-ad request with the placement argument "20", then
        // cAds.ShowAd with the view's reward callback; a placement event is sent afterwards.
        Adunion4Unity.Instance.ShowVideoAd("20");
        cAds.Singleton.ShowAd( viewRefs.OnRewardedVideoComplete );
        cAdjust.Singleton.SendEvent(AdjustEventType.BoostAdPlacement);
    }

    void CloseButtonClicked()
    {
        cFarmOverview.Singleton.Close();
    }

    public void UpdateFarmsExtraction(double extractionPerSec)
    {
        viewRefs.totatExtractionPerSec.text = cUtils.Singleton.GetUICurrency(extractionPerSec) + "/s";
    }

    public void SetActiveAllButtonState(bool active)
    {
        viewRefs.activateAllBoostsButton.interactable = active;
    }

    public void PopulateManagerData(mFarmOverview[] managers)
    {
        foreach(mFarmOverview managerModel in managers)
            PopulateManagerData(managerModel);

        Vector2 newSize = viewRefs.scrollRectContent.rect.size;
        // Height is 130 per child of the content, counting every row present; GetCellObject always
        // instantiates a new row, so six rows give 780.
        newSize.y = viewRefs.scrollRectContent.childCount * 130;

        viewRefs.scrollRectContent.sizeDelta = newSize;
    }

    public void PopulateManagerData(mFarmOverview managerModel)
    {
        rFarmOverviewCell rowObject = GetCellObject(managerModel);

        rowObject.detailsText.text = managerModel.InfoString;
        // Unassigned rows are greyed and their manager, boost and cash areas hidden.
        if(!managerModel.IsManagerAssigned)
        {
            rowObject.managerBg.color = Color.gray;
            rowObject.managerNameText.text = "No Manager Assigned!";
            rowObject.managerRankText.text = string.Empty;
            rowObject.managerBoostTypeText.text = string.Empty;
            rowObject.managerBoostTimeText.text = string.Empty;

            rowObject.managerBoostTimeSlider.gameObject.SetActive(false);

            rowObject.cashDetailsBox.SetActive(false);
            rowObject.managerBoostTypeBox.SetActive(false);
        }
        else
        {
            rowObject.managerIcon.color = Color.white;

            // Only the three listed ranks set colour and sprite; any other rank keeps the
            // prefab's.
            switch(managerModel.Rank)
            {
                case ManagerRank.Executive:
                    rowObject.managerBg.color = kGame.kBGBlueColor;
                    rowObject.managerIcon.sprite = cUtils.Singleton.GetManagerSprite(ManagerRank.Executive);
                    break;
                case ManagerRank.Senior:
                    rowObject.managerBg.color = kGame.kBGYellowColor;
                    rowObject.managerIcon.sprite = cUtils.Singleton.GetManagerSprite(ManagerRank.Senior);
                    break;
                case ManagerRank.Junior:
                    rowObject.managerBg.color = kGame.kBGGreenColor;
                    rowObject.managerIcon.sprite = cUtils.Singleton.GetManagerSprite(ManagerRank.Junior);
                    break;
            }

            rowObject.managerNameText.text = managerModel.Name;
            rowObject.managerRankText.text = managerModel.Rank.ToString();

            SetManagerBoostInfo(rowObject, managerModel);

            // Hands the model to the cell, which caches its boost info and starts showing its
            // timer.
            rowObject.UpdateBoostState(managerModel);

            rowObject.extractionPerSec.text = cUtils.Singleton.GetUICurrency(managerModel.TotalExtractionPerSecond) + "/s";
            // Format "P" multiplies by 100, so 0.25 shows as 25 percent; zero or negative shares
            // hide the label.
            rowObject.contributionPercentage.gameObject.SetActive(managerModel.ContributionPercenatage > 0);
            rowObject.contributionPercentage.text = managerModel.ContributionPercenatage.ToString("P");
        }
    }

    void SetManagerBoostInfo(rFarmOverviewCell rowObject, mFarmOverview managerModel)
    {
        rowObject.managerBoostTypeIcon.sprite = cUtils.Singleton.GetManagerBoostType(managerModel.Type, managerModel.BoostType);

        string boostDetails;
        float boostFactor = cManager.Singleton.GetManagerBoostFactor(managerModel.Type, managerModel.Rank, managerModel.BoostType);
        // Casting truncates: a factor of 2.5 is shown as 2.
        int boostInPercentage = (int) boostFactor;
        if(managerModel.BoostType == ManagerBoostType.UpgradeCost)
        {
            boostDetails =  "-" + boostInPercentage + "% Upgrade Cost";
        }
        else
        {
            if(managerModel.BoostType == ManagerBoostType.WorkingSpeed)
            {
                boostDetails =  boostInPercentage + "x Loading Speed Boost";

                if(managerModel.Type == ManagerType.Farmer)
                    boostDetails =  boostInPercentage + "x Farming Speed Boost";
            }
            else if(managerModel.BoostType == ManagerBoostType.MovementSpeed)
            {
                // For non-tractor managers the untruncated factor is used, so 1.5 shows as 1.5x,
                // while the tractor text would show 1x.
                boostDetails =  boostFactor + "x Walking Speed Boost";

                if(managerModel.Type == ManagerType.Tractor)
                    boostDetails =  boostInPercentage + "x Movement Speed Boost";
            }
            else
            {
                // Any other boost type is described as load expansion.
                boostDetails =  boostInPercentage + "x Load Expansion";
            }
        }

        rowObject.managerBoostTypeText.text = boostDetails;
    }

    rFarmOverviewCell GetCellObject(mFarmOverview manager)
    {
        // Each call makes a fresh, active copy of the cell prefab; parenting with
        // worldPositionStays false keeps its local layout under the scroll content.
        GameObject row = GameObject.Instantiate(viewRefs.overViewCellPrefab);
        row.SetActive(true);
        row.transform.SetParent(viewRefs.scrollRectContent, false);

        return row.GetComponent<rFarmOverviewCell>();
    }
}
