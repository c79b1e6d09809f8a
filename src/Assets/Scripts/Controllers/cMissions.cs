/*
 * Tracks mission progress and rewards. Initialize pairs each mission definition with its saved
 * state and groups the results by category. It then resolves the current mission from the
 * persisted CurrentMissionID; that order is required because the lookup reads both collections.
 * UpdateMissions records reported values and saves them, but only the current mission can be
 * marked completed. Claiming pays the reward and, for the current mission, advances the persisted
 * ID and reloads it.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;

public class cMissions : Singleton<cMissions>
{
    vMissions view = null;

    /// <summary>
    /// Missions grouped by category, used for category updates and for lookup by ID.
    /// </summary>
    Dictionary<MissionCategory, List<mMission>> allMissions = null;
    /// <summary>
    /// Definitions in ID order; position i matches the state loaded for i.
    /// </summary>
    List<mGameMission> gameMissions = null;

    #region Helpers
    public int CurrentMissionID
    {
        get
        {
            return cMasterPrefs.Instance.CurrentMissionID;
        }
    }

    public mMission CurrentMission
    {
        get;
        private set;
    }

    /// <summary>
    /// True once CurrentMissionID has moved past the last definition; CurrentMission is then null.
    /// </summary>
    public bool CompletedAllMissions
    {
        get
        {
            return cMasterPrefs.Instance.CurrentMissionID >= this.gameMissions.Count;
        }
    }

    #endregion

    #region Setup
    public override void Initialize()
    {
        LoadMissions();
        LoadCurrentMission();
    }
    #endregion

    #region View Handling
    public void Open()
    {
        view = new vMissions();
        view.Open(CurrentMission);
    }

    public void Open(mMission mission)
    {
        view = new vMissions();
        view.Open(mission);
    }

    public void Close()
    {
        if (view != null)
        {
            view.Close();
        }
    }
    #endregion

    #region Calculation

    private void LoadMissions()
    {
        this.allMissions = new Dictionary<MissionCategory, List<mMission>>();
        this.gameMissions = cEconomyReader.Instance.GameMissionList;

        for (int i = 0; i < gameMissions.Count; i++)
        {
            mGameMission gameMissionData = this.gameMissions[i];
            mPlayerMission playerMissionData = cMasterPrefs.Instance.LoadMissionState(i);
            mMission mission = new mMission(gameMissionData, playerMissionData);
            MissionCategory cat = mission.Category;

            if (!allMissions.ContainsKey(cat))
            {
                allMissions[cat] = new List<mMission>();
            }

            allMissions[cat].Add(mission);
        }
    }

    /// <summary>
    /// A mission whose Progress already reached 1 is marked completed on load, which covers
    /// progress gathered before it became current.
    /// </summary>
    private void LoadCurrentMission()
    {
        if (CompletedAllMissions)
        {
            CurrentMission = null;
            return;
        }

        CurrentMission = FindMissionByID(CurrentMissionID);
        if(CurrentMission.Progress >= 1)
        {
            CurrentMission.State.Completed = true;
        }
        cHUD.Instance.UpdateHudMission();
    }

    /// <summary>
    /// Uses the definition at missionId to pick the category list, then returns the mission whose
    /// State.ID matches; First throws if none does.
    /// </summary>
    public mMission FindMissionByID(int missionId)
    {
        MissionCategory cat = gameMissions[missionId].Category;
        return allMissions[cat].First(mission => mission.State.ID == missionId);
    }

    /// <summary>
    /// Raises one notification for each mission that is completed but not claimed; clicking it
    /// opens the view on that mission.
    /// </summary>
    public void CheckForUnclaimedMissions()
    {
        foreach (List<mMission> missions in allMissions.Values)
        {
            foreach (mMission mission in missions)
            {
                if (mission.State.Completed && !mission.State.Claimed)
                {
                    FireMissionCompleteNotification(mission);
                }
            }
        }
    }

    /// <summary>
    /// Shorter overloads default secondaryValue to -1 and incremental to false.
    /// </summary>
    public void UpdateMissions(MissionCategory category, double primaryValue)
    {
        UpdateMissions(category, primaryValue, false);
    }

    public void UpdateMissions(MissionCategory category, double primaryValue, bool incremental)
    {
        UpdateMissions(category, primaryValue, -1d, incremental);
    }

    public void UpdateMissions(MissionCategory category, double primaryValue, double secondaryValue)
    {
        UpdateMissions(category, primaryValue, secondaryValue, false);
    }

    public void UpdateMissions(MissionCategory category, double primaryValue, double secondaryValue, bool incremental)
    {
        if (allMissions.ContainsKey(category))
        {
            UpdateMissions(allMissions[category], primaryValue, secondaryValue, incremental);
        }
    }

    /// <summary>
    /// A mission is touched only if it is not completed, its SecondaryTargetValue equals
    /// secondaryValue exactly, and it is either of type NONE or the current mission. Incremental
    /// updates add to the stored value; others replace it. Missions that are not current keep their
    /// progress but stay uncompleted here.
    /// </summary>
    public void UpdateMissions(List<mMission> missionsList, double primaryValue, double secondaryValue, bool incremental)
    {
        if (CompletedAllMissions)
        {
            return;
        }

        foreach (mMission mission in missionsList)
        {
            if (!mission.State.Completed && mission.Data.SecondaryTargetValue == secondaryValue &&
                (mission.Data.Type == MissionType.NONE || mission.ID == CurrentMissionID))
            {
                if (incremental)
                {
                    mission.State.CurrentPrimaryValue += primaryValue;
                }
                else
                {
                    mission.State.CurrentPrimaryValue = primaryValue;
                }

                // Example: target 1000, stored 950 and an incremental 60 give 1010, which
                // completes the current mission.
                if (mission.ID == CurrentMission.ID && mission.State.CurrentPrimaryValue >= mission.Data.PrimaryTargetValue)
                {
                    mission.State.Completed = true;
                }

                // State is saved for every matching mission, whether or not it completed.
                cMasterPrefs.Instance.SaveMissionState(mission.State);
            }
        }
        cHUD.Instance.UpdateHudMission();
    }

    private void FireMissionCompleteNotification(mMission mission)
    {
        cNotifications.Instance.AddNotification(new mNotification<mMission>(NotificationType.MissionComplete, mission, MissionNotificationClicked, true));
    }

    private void MissionNotificationClicked(mNotification<mMission> missionNotification)
    {
        Open(missionNotification.CustomData);
    }

    /// <summary>
    /// Claiming a mission that is not current pays it and marks it claimed without advancing the
    /// sequence.
    /// </summary>
    private void ClaimMissionReward(int missionID)
    {
        mMission mission = FindMissionByID(missionID);
        mission.Data.Reward.GiveReward();
        mission.State.Claimed = true;
        cMasterPrefs.Instance.SaveMissionState(mission.State);

        if(mission.ID == CurrentMission.ID)
        {
            cMasterPrefs.Instance.CurrentMissionID += 1; 
            // LoadCurrentMission returns before refreshing the HUD once every mission is done, so
            // the next call keeps the HUD current in that case.
            LoadCurrentMission();
            cHUD.Instance.UpdateHudMission();
        }

        if (mission.Data.Reward.GetType() == typeof(SuperCashReward))
        {
            cGameAnalytics.Instance.SendGemsResourceSourceEvent((float)mission.Data.Reward.Quantity, "Missions", "Mission" + missionID);
        }

        cAnalytics.Instance.SendEvent("MissionRewarded", "Mission" + missionID);
        cGameAnalytics.Instance.SendDesignEvent("MissionRewarded", "Mission" + missionID);
    }
    #endregion

    #region Connection With Unity Delegates
    public void BlockerButtonClicked()
    {
        Close();
    }

    public void CloseButtonClicked()
    {
        Close();
    }

    public void ActionButtonClicked(int missionID)
    {
        Close();
    }

    public void ClaimButtonClicked(int missionID)
    {
        Close();
        ClaimMissionReward(missionID);
    }
    #endregion

    #region Text Helpers

    /// <summary>
    /// Argument {0} is the formatted primary target and {1} the secondary target.
    /// </summary>
    public string GetMissionDesription(mMission missionModel)
    {
        string formatString = cLanguage.Instance.GetText("MissionDescription", (int)missionModel.Category);
        string primaryTargetString = cUtils.Instance.GetUICurrency(missionModel.Data.PrimaryTargetValue);

        // special case for UnlockCrop
        if (missionModel.Category == MissionCategory.UnlockCrop)
        {
            // UnlockCrop targets pack a region as continent * 5 + region; for example, 12 gives
            // continent 2 and region 2.
            ContinentID continentID = (ContinentID)(int)(missionModel.Data.PrimaryTargetValue / 5d);
            RegionID regionID = (RegionID)(int)(missionModel.Data.PrimaryTargetValue % 5d);
            primaryTargetString = cPlayer.Instance.GetRegionName(continentID, regionID);
        }
        return string.Format(formatString, primaryTargetString, cUtils.Instance.GetUICurrency(missionModel.Data.SecondaryTargetValue));
    }

    /// <summary>
    /// Format arguments: {0} remaining primary value, {1} primary target, {2} secondary target.
    /// </summary>
    public string GetMissionShortDesription(mMission missionModel)
    {
        string formatString = cLanguage.Instance.GetText("MissionShortDescription", (int)missionModel.Category);
        string primaryTargetString = cUtils.Instance.GetUICurrency(missionModel.Data.PrimaryTargetValue);

        // special case for UnlockCrop
        if (missionModel.Category == MissionCategory.UnlockCrop)
        {
            ContinentID continentID = (ContinentID)(int)(missionModel.Data.PrimaryTargetValue / 5d);
            RegionID regionID = (RegionID)(int)(missionModel.Data.PrimaryTargetValue % 5d);
            primaryTargetString = cPlayer.Instance.GetRegionName(continentID, regionID);
        }
        return string.Format(
            formatString, cUtils.Instance.GetUICurrency(missionModel.RemainingPrimaryTargetValue),
            primaryTargetString,
            cUtils.Instance.GetUICurrency(missionModel.Data.SecondaryTargetValue));
    }
    #endregion
}
