using DG.Tweening;
using UnityEngine;

/// <summary>
/// The mission bar of the HUD: the current mission's progress; tapping it opens the mission dialog (cMissions)
/// </summary>
public class vHUDMissions {
	public rHUDMissions viewRefs;
	private GameObject hudMissionObject;

	public void Open() {
		hudMissionObject = Singleton<cViewStack>.Instance.CreateView("HudMissions", GameState.HUD, null, ViewScreenType.FullScreenMenu, Layer.Medium);
		cUtils.ResetRectTranformOffset(hudMissionObject);
		viewRefs = hudMissionObject.GetComponent<rHUDMissions>();

		viewRefs.missionButton.onClick.AddListener(MissionButtonClicked);
		viewRefs.missionInfoBarButton.onClick.AddListener(MissionButtonClicked);
		viewRefs.HideMissionInfoBar();

		UpdateHudMission();
	}

	public void ShowHudMission() {
		hudMissionObject.SetActive(true);
		UpdateHudMission();
	}

	public void HideHudMission() {
		hudMissionObject.SetActive(false);
	}

	/// <summary>
	/// Shows the current mission's progress; a completed mission glows with a tick, waiting to be claimed
	/// </summary>
	public void UpdateHudMission() {
		if (viewRefs == null) {
			return;
		}

		mMission mission = Singleton<cMissions>.Instance.CurrentMission;
		if (mission == null) {
			viewRefs.uiContainer.gameObject.SetActive(false);
			return;
		}

		viewRefs.uiContainer.gameObject.SetActive(true);

		float progress = Mathf.Clamp01(mission.Progress);
		viewRefs.buttonProgressBar.MaxValue = 1f;
		viewRefs.buttonProgressBar.Value = progress;
		viewRefs.missionInfoBarProgressBar.MaxValue = 1f;
		viewRefs.missionInfoBarProgressBar.Value = progress;
		viewRefs.missionInfoTitle.text = Singleton<cMissions>.Instance.GetMissionShortDesription(mission);
		viewRefs.missionInfoPercentage.text = (int)(progress * 100) + "%";

		bool completed = mission.State.Completed;
		viewRefs.missionButtonGlow.SetActive(completed);
		viewRefs.missionButtonTick.SetActive(completed);
		viewRefs.missionButtonIcon.SetActive(!completed);
	}

	/// <summary>
	/// Brings the mission bar to the player's attention: the button pops and the info bar shows for a moment
	/// </summary>
	public void ShowMissionHudBarAnimation() {
		Singleton<cAnimation>.Instance.PlayPunchAnimation(viewRefs.missionButton.transform, 0.3f, 0.3f);
		viewRefs.ShowMissionInfoBar();
		viewRefs.missionInfoContainer.DOScaleX(0, 0.2f).SetDelay(3.0f);
	}

	void MissionButtonClicked() {
		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
		Singleton<cMissions>.Instance.Open();
	}
}
