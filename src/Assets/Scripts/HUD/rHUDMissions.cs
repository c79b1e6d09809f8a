/*
 * Holds the missions HUD widget references and shows or hides the mission info bar by tweening its
 * container's X scale between 0 and 1.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class rHUDMissions : MonoBehaviour {
	public Transform uiContainer;
	public ProgressBar buttonProgressBar;
	public Button missionButton;
	public GameObject missionButtonGlow;
	public GameObject missionButtonTick;
	public GameObject missionButtonIcon;
	public Transform missionInfoContainer;
	public Text missionInfoTitle;
	public Text missionInfoPercentage;
	public ProgressBar missionInfoBarProgressBar;
	public Button missionInfoBarButton;

	public void ShowMissionInfoBar() {
		// Kill running tweens first so a pending hide cannot override this show.
		missionInfoContainer.DOKill ();
		missionInfoContainer.DOScaleX (1, 0.2f).SetEase (Ease.OutBack);
	}

	public void HideMissionInfoBar(bool animate = false) {
		missionInfoContainer.DOKill ();
		// Unanimated hides still tween, but over about 0.033 s.
		missionInfoContainer.DOScaleX (0, animate ? 0.2f : 1.0f/30);
	}
}
