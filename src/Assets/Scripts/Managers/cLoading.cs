/*
 * Runs game start-up in two phases. Open closes the Adunion4Unity banner and window and opens the
 * core singletons in PreLoadData. While the tutorial is incomplete and data is not yet cleared,
 * Open wipes PlayerPrefs and reloads the game; otherwise it shows vLoading, whose Open calls back
 * StartLoading. StartLoading opens the gameplay singletons in order and starts CompleteLoading.
 * After three seconds, CompleteLoading either begins the tutorial or runs the returning-player
 * flow, then closes the view.
 */
using UnityEngine;
using System.Collections;
using ProductManagementSDK;

public class cLoading : Singleton<cLoading> {
    private vLoading _loadingView;

    /// <summary>
    /// Set true by Close.
    /// </summary>
    public bool loadingCompleted = false;

    public void Open() {
        Adunion4Unity.Instance.CloseBanner();

        Adunion4Unity.Instance.CloseWindow();

        PreLoadData();

        _loadingView = new vLoading();

        // Wipes data once: IsDataCleared is set after DeleteAll so it survives, which makes the
        // Open after ReloadGame skip this block and reset the flag to false below.
        if (!Singleton<cMasterPrefs>.Instance.IsTutorialComplete && !Singleton<cMasterPrefs>.Instance.IsDataCleared) {

            PlayerPrefs.DeleteAll();

            Singleton<cMasterPrefs>.Instance.StorySeen = true;

            Singleton<cMasterPrefs>.Instance.IsDataCleared = true;

            Singleton<cGame>.Instance.ReloadGame();

            return;
        }

        Singleton<cMasterPrefs>.Instance.IsDataCleared = false;

        _loadingView.Open();
    }

    void OnStoryCompleted() {

        _loadingView.Open();
    }

    public void Close() {
        loadingCompleted = true;
        _loadingView.Close();

        //Request BannerAd
        Adunion4Unity.Instance.ShowBanner("7");
    }

    void PreLoadData() {

        ResetEvents();

        Singleton<cEconomyReader>.Instance.Open();

        // cMasterPrefs opens here, before Open reads its tutorial and data flags.
        Singleton<cMasterPrefs>.Instance.Open();

        Singleton<cViewStack>.Instance.Open();

        Singleton<cGameAudio>.Instance.Open();

        Singleton<cGameNotificationHandler>.Instance.Open();

        Singleton<cAds>.Instance.Open();

        Singleton<cLocalNotification>.Instance.Open();
    }

    void ResetEvents() {
        cPlayer.ResetAllEvents();
        cUtils.ResetAllEvents();
    }

    public void StartLoading() {

        Singleton<cUtils>.Instance.Open();

        Singleton<cManager>.Instance.Open();

        Singleton<cPlayer>.Instance.Open();

        Singleton<cInappHelper>.Instance.LoadInAppData();

        Singleton<cPlayfabServer>.Instance.Open();

        Singleton<cFarm>.Instance.Open();

        Singleton<cTractor>.Instance.Open();

        Singleton<cMiniVan>.Instance.Open();

        Singleton<cNotifications>.Instance.Open();

        Singleton<cHUD>.Instance.Open();

        Singleton<cParticles>.Instance.Open();

        Singleton<cGame>.Instance.Open();

        Singleton<cVideoAds>.Instance.Open();

        // Game state loads only after the farm, HUD and other systems above have opened.
        Singleton<cGame>.Instance.LoadRespectiveGameState(GameState.GamePlay);

        Singleton<cBirdHandler>.Instance.Open();

        Singleton<cRewardAd>.Instance.Open();

        StartCoroutine(CompleteLoading());
    }

    IEnumerator CompleteLoading() {

        yield return new WaitForSeconds(3.0f);

        ContinentID continent = Singleton<cPlayer>.Instance.CurrentSelectedContinentID;
        RegionID region = Singleton<cPlayer>.Instance.CurrentSelectedRegionID;
        // The tutorial starts only for a player with no farms in Crops/Corn, that region selected
        // and prestige index 0.
        if (Singleton<cPlayer>.Instance.GetPlayerFarms(continent, region).Count == 0
            && continent == ContinentID.Crops
            && region == RegionID.Corn
            && Singleton<cPlayer>.Instance.GetRegionPrestigeIndex(continent, region) == 0) {

            PMSServerController.SharedInstance().SendEvent(PMSEventName.login);
            PMSServerController.SharedInstance().SendEvent(PMSEventName.tutorialStart);
            PMSUserData.sharedData().setTutorialMode(true);

            Singleton<cHUD>.Instance.ShowTutorialStep(1);
        } else {
            Singleton<cDailyBonus>.Instance.CheckForDailyBonus();
            Singleton<cGame>.Instance.OpenWelcomeBack();

            // The banner is requested only from the second session on; state 0 is passed to the
            // HUD as true.
            if (Singleton<cMasterPrefs>.Instance.SessionCount > 1) {
                Singleton<cAds>.Instance.ShowBannerAd(delegate (int state, float size) {

                    Singleton<cHUD>.Instance.AdjustBottomPanelForBanner((state == 0), size);
                    Singleton<cAdjust>.Instance.SendEvent(AdjustEventType.BannerAdImpression);
                });


            }
        }

        Close();

        Singleton<cAdjust>.Instance.SendEvent(AdjustEventType.AppOpen);

        eMissionEvents.UpdateUnlockCropMission(Singleton<cPlayer>.Instance.CurrentSelectedContinentID, Singleton<cPlayer>.Instance.CurrentSelectedRegionID);

        Singleton<cMissions>.Instance.CheckForUnclaimedMissions();

        // Runs in both branches, sizing the bottom panel to the banner state at this point.
        Singleton<cHUD>.Instance.AdjustBottomPanelForBanner(Singleton<cAds>.Instance.IsShowingBanner, Singleton<cAds>.Instance.GetBannerHeightInPixels);
    }
}
