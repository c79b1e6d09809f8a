/*
 * Coordinates top-level game flow: it records the current GameState, opens the gameplay or map
 * controller for a state, reloads the active scene, and handles pause and resume. On pause it
 * saves a timestamp for the selected region and reschedules local notifications; on resume it
 * opens the welcome screen after a short delay. Offline earnings come from those timestamps:
 * elapsed seconds, capped, times the region's idle cash rate, summed over every region for a
 * continent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class cGame : Singleton<cGame> {

	GameState _currentGameState;

	public GameState CurrentGameState
	{ 
		get { return _currentGameState; } 
		set { _currentGameState = value; }
	}

	public void Open(){
	}
	
	public void Close(){        
	}

	public void LoadRespectiveGameState(GameState gameState)
	{
		// States other than GamePlay and Map open nothing.
		switch(gameState) {
		case GameState.GamePlay:
			cGameplay.Singleton.Open();
			break;
		case GameState.Map:
			cMap.Singleton.Open();
			break;
		}
	}

    public void ReloadGame()
    {
        cAds.Singleton.HideBannerAd();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    
    public void GameResume(){
        OpenWelcomeBack();
        cAnalytics.Singleton.GameResumed();
    }

    public void GamePaused(){
        // Any exception during pause handling is logged to the server logger rather than
        // propagated.
        try
        {
            SaveLastGameTime();
            cAnalytics.Singleton.GamePaused();

            if(cMasterPrefs.Singleton.IsNotificationOn)
            {
                // Cancelling first replaces the previous schedule instead of adding to it.
                cLocalNotification.Singleton.CancelNotifications();
                cLocalNotification.Singleton.CreateNotifications();
            }
        }
        catch (Exception e)
        {
            ElastecServer.Singleton.LogException(e);            
        }
    }

    public void OpenWelcomeBack() {
        StartCoroutine(WaitAndOpenWelcomeScreen());
    }

    IEnumerator WaitAndOpenWelcomeScreen() {
        // Waits half a second, then opens the welcome screen before closing the map.
        yield return new WaitForSeconds(0.5f);
        cWelcome.Singleton.Open();
		cMap.Singleton.Close();
    }	

    public double GetContinentOfflineGeneration()
    {
        return GetContinentOfflineGeneration(cPlayer.Singleton.CurrentSelectedContinentID);
    }

    public double GetContinentOfflineGeneration(ContinentID continentsID)
    {
        double continentOfflineGeneration = 0;
        // Sums over every value of the RegionID enum.
        Array availableRegionIDs = Enum.GetValues(typeof(RegionID));
        foreach(RegionID regionID in availableRegionIDs)
        {
            continentOfflineGeneration += GetOfflineGeneration(continentsID, regionID);
        }

        return continentOfflineGeneration;
    }

    public double GetOfflineGeneration()
    {
        return GetOfflineGeneration(cPlayer.Singleton.CurrentSelectedContinentID,
                                    cPlayer.Singleton.CurrentSelectedRegionID);
    }

    public double GetOfflineGeneration(ContinentID continentsID, RegionID regionID)
    {
		int offlineTime = GetOfflineTime(continentsID, regionID);
	    double idleCashGen = cPlayer.Singleton.GetIdleCash(continentsID, regionID);
		// Offline seconds times the idle rate; e.g. 100 seconds at a rate of 3 gives 300.
		return offlineTime * idleCashGen;
    }

    public int GetOfflineTime(ContinentID continentID, RegionID regionID)
    {
        int lastGameTime = cMasterPrefs.Singleton.GetLastGamePlayTime(continentID, regionID);
        int timeDiff = cUtils.Singleton.GetTimeDifference(lastGameTime);

        // Capped at kMaxOfflineTime, so long absences earn at most that many seconds.
        return Mathf.Min(timeDiff, kGame.kMaxOfflineTime);
    }

    public int GetOfflineTime()
    {
        return GetOfflineTime(cPlayer.Singleton.CurrentSelectedContinentID,
                              cPlayer.Singleton.CurrentSelectedRegionID);
    }

    public void SaveLastGameTime()
    {
        ContinentID continentID = cPlayer.Singleton.CurrentSelectedContinentID;
        RegionID regionID = cPlayer.Singleton.CurrentSelectedRegionID;
        int lastGameTime = cUtils.Singleton.GetSystemTimeNow();

        cMasterPrefs.Singleton.SetLastGamePlayTime(continentID, regionID, lastGameTime);
    }
}
