/*
 * Builds and drives the farm overview dialog. Open creates a vFarmOverview and fills it with the
 * total farm extraction and one mFarmOverview row per manager slot. It enables the activate-all
 * button when any assigned manager's boost time has run out. The button state is then rechecked
 * every second through cUtils.OnEverySecond until it turns active, and at that point the handler
 * removes itself; Close and OnDisable also remove it. The assigned-manager list and the rows walk
 * the same order: tractor manager, mini van manager, then each player farm in the selected region.
 */
using UnityEngine;
using System.Collections.Generic;
using ProductManagementSDK;

public class cFarmOverview : Singleton<cFarmOverview>
{
    vFarmOverview farmOverviewView;

    public void Open()
    {
        // A new view is created on each call. UpdateFarmsExtraction and PopulateManagerData use it
        // without a null check, so they must run after this line.
        farmOverviewView = new vFarmOverview();
        farmOverviewView.Open();
        UpdateFarmsExtraction();
        PopulateManagerData();
        SetActiveAllButtonState(IsManagerBoostAvailable());
        PMSServerController.SharedInstance().SendEvent(PMSEventName.UIOpenFarmOverview, string.Empty);
        // Each call adds one handler, so each Open should be paired with Close to keep the handler
        // from being added twice.
        cUtils.OnEverySecond += CheckAndSetSetActiveAllButtonState;
    }
    private void OnDisable()
    {
        cUtils.OnEverySecond -= CheckAndSetSetActiveAllButtonState;
    }
    public void Close()
    {
        // Returns early when Open has never run, so calling Close first does nothing.
        if(farmOverviewView == null) { return; }
        farmOverviewView.Close();
        PMSServerController.SharedInstance().SendEvent(PMSEventName.UIClosedFarmOverview, string.Empty);
        cUtils.OnEverySecond -= CheckAndSetSetActiveAllButtonState;
    }
    ///activate all is used here 
    public void ActivateAll()
    {
        // Closes first, so the view is gone and the per-second check is unsubscribed before the
        // boosts change manager state.
        Close();
        Singleton<cGameplay>.Instance.ForceActivateAllManagersBoosts();
        PMSServerController.SharedInstance().SendEvent(PMSEventName.ButtonClickedActivateAll);
    }

    void SetActiveAllButtonState(bool active)
    {
        if (farmOverviewView != null)
        {
            farmOverviewView.SetActiveAllButtonState(active);
            //once the condition is met stop checking for it. as currently no use for it to check again
            if (active) { cUtils.OnEverySecond -= CheckAndSetSetActiveAllButtonState; }
        }
    }

    void UpdateFarmsExtraction()
    {
        double totalExtractionPerSecond = Singleton<cPlayer>.Instance.GetTotalFarmsExtractionPerSecond();
        farmOverviewView.UpdateFarmsExtraction(totalExtractionPerSecond);
    }
    bool IsManagerBoostAvailable()
    {
        mPlayerManager[] assignedManagers = GetAllAssignedManagers();
        foreach (mPlayerManager manager in assignedManagers)
        {
            // The difference between the manager's BoostTime and now is treated as the remaining
            // boost time; zero or less counts as available, and the first such manager returns
            // true. With no assigned managers the method returns false.
            float remainingBoostTime = Singleton<cUtils>.Instance.GetTimeDifference(manager.BoostTime, Singleton<cUtils>.Instance.GetSystemTimeNow());
            if (remainingBoostTime <= 0)
            {
                return true;
            }
        }
        return false;
    }
    void PopulateManagerData()
    {
        mFarmOverview[] managers = GetAllManagerOverView();
        PopulateManagerData(managers);
    }
    void PopulateManagerData(mFarmOverview[] managers)
    {
        farmOverviewView.PopulateManagerData(managers);
    }
    mPlayerManager[] GetAllAssignedManagers()
    {
        List<mPlayerManager> managers = new List<mPlayerManager>();
        // Managers are looked up with cMasterPrefs' continent and region, while the farms come
        // from cPlayer's selected continent and region.
        ContinentID continentId = Singleton<cMasterPrefs>.Instance.CurrentContinentID;
        RegionID regionId = Singleton<cMasterPrefs>.Instance.CurrentRegionID;

        mPlayerManager manager = Singleton<cGameplay>.Instance.PlayerTractorManager;
        if (manager != null) {
            managers.Add(manager);
        }

        manager = Singleton<cGameplay>.Instance.PlayerMiniVanManager;
        if (manager != null)
        {
            managers.Add(manager);
        }

        List<mPlayerFarm> farms = Singleton<cPlayer>.Instance.GetPlayerFarms(Singleton<cPlayer>.Instance.CurrentSelectedContinentID, Singleton<cPlayer>.Instance.CurrentSelectedRegionID);
        foreach (mPlayerFarm farm in farms)
        {
            // Farms with no matching manager give null and are skipped, so the array holds only
            // assigned managers.
            manager = Singleton<cManager>.Instance.GetManager(continentId, regionId, farm.ManagerID);
            if (manager != null) { managers.Add(manager); }
        }
        return managers.ToArray();
    }
    mFarmOverview[] GetAllManagerOverView()
    {
        List<mFarmOverview> farmOverviewManagers = new List<mFarmOverview>();
        ContinentID continentId = Singleton<cMasterPrefs>.Instance.CurrentContinentID;
        RegionID regionId = Singleton<cMasterPrefs>.Instance.CurrentRegionID;

        //1. get tractor manager infomration
        mPlayerManager manager = Singleton<cGameplay>.Instance.PlayerTractorManager;
        int tractorLevel = Singleton<cPlayer>.Instance.GetTractorLevel();

        // The label is built before the null check so that an empty slot still gets a labelled
        // placeholder row.
        string infoString = string.Format("Tractor Level {0}", tractorLevel);
        double tractorExtraction;
        float contribution;
        if (manager != null)
        {
            
            // Tractor extraction uses the tractor level and the number of farm patch views. Its
            // contribution stays 0 because only farm rows are measured against the farm total.
            tractorExtraction = Singleton<cTractor>.Instance.GetTotalTransportation(tractorLevel, Singleton<cGameplay>.Instance.FarmPatchViews.Count);
            contribution = 0f;
            farmOverviewManagers.Add(new mFarmOverview(manager, infoString, tractorExtraction, contribution));
        }
        else { farmOverviewManagers.Add (new mFarmOverview(infoString)); }


        //2. get minivan manager information
        manager = Singleton<cGameplay>.Instance.PlayerMiniVanManager;
        int miniVanLevel = Singleton<cPlayer>.Instance.GetMiniVanLevel();

        infoString = string.Format("Mini Van Level {0}", miniVanLevel);
        // Computed even when no mini van manager exists, but only the assigned row uses it.
        double miniVanextraction = Singleton<cMiniVan>.Instance.GetTotalTransportation(miniVanLevel);
        contribution = 0f;
        if (manager != null)
        {
            farmOverviewManagers.Add(new mFarmOverview(manager, infoString, miniVanextraction, contribution));
        }
        else { farmOverviewManagers.Add(new mFarmOverview(infoString)); }        

        //3. get farm farm managers information
        List<mPlayerFarm> farms = Singleton<cPlayer>.Instance.GetPlayerFarms(Singleton<cPlayer>.Instance.CurrentSelectedContinentID, Singleton<cPlayer>.Instance.CurrentSelectedRegionID);
        double totalFarmsExtraction = Singleton<cPlayer>.Instance.GetTotalFarmsExtractionPerSecond();

        foreach (mPlayerFarm farm in farms)
        {
            manager = Singleton<cManager>.Instance.GetManager(continentId, regionId, farm.ManagerID);
            infoString = string.Format("Farm {0} Level {1}", farm.FarmNumber, farm.Level);
            if (manager != null)
            {
                double extraction = Singleton<cFarm>.Instance.GetTotalExtraction(farm.FarmNumber, farm.Level);
                // This farm's share of the total per-second extraction, as a fraction: an
                // extraction of 25 against a total of 100 gives 0.25.
                float contributionPercentage = (float)(extraction / totalFarmsExtraction);
                farmOverviewManagers.Add(new mFarmOverview(manager, infoString, extraction, contributionPercentage));
            }
            else { farmOverviewManagers.Add(new mFarmOverview(infoString)); }
        }
        return farmOverviewManagers.ToArray();
    }

    void CheckAndSetSetActiveAllButtonState()
    {
        // Runs each second while subscribed; SetActiveAllButtonState unsubscribes it once this
        // passes true.
        SetActiveAllButtonState(IsManagerBoostAvailable());
    }
}
/// <summary>
/// An overview row. It is either a copy of an assigned manager plus its label, extraction and
/// contribution, or a label-only placeholder with IsManagerAssigned false and zero values.
/// </summary>
public class mFarmOverview:mPlayerManager
{
    /// <summary>
    /// Farm Overview Model Constructors for assigned manage
    /// </summary>
    /// <param name="managerModel">used to copy parent properties</param>
    /// <param name="extractionPerSec">Total extraction per sec of the farm</param>
    /// <param name="contribution">percentage of farm compaired to total farm extraction</param>
    public mFarmOverview(mPlayerManager managerModel, string infoString, double extractionPerSec, float contribution) : base(managerModel)
    {
        IsManagerAssigned = true;
        InfoString = infoString;
        TotalExtractionPerSecond = extractionPerSec;
        ContributionPercenatage = contribution;
    }
    /// <summary>
    /// Farm Overview Model Constructors for unassigned manager
    /// </summary>
    /// <param name="infoString">Name of the farm and level</param>
    public mFarmOverview(string infoString)
    {
        IsManagerAssigned = false;
        InfoString = infoString;
        TotalExtractionPerSecond = 0;
        ContributionPercenatage = 0;
    }

    /// <summary>
    /// Only the constructors set these, so a row cannot change once built.
    /// </summary>
    public bool IsManagerAssigned { get; private set; }
    public string InfoString { get; private set; }
    public double TotalExtractionPerSecond { get; private set; }
    public float ContributionPercenatage { get; private set; }
}
