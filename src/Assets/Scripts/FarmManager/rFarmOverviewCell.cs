/*
 * Drives one row of the farm overview list. vFarmOverview fills the static fields, then calls
 * UpdateBoostState with the manager model, which caches the model and its boost info; while the
 * row is enabled the parameterless UpdateBoostState also runs on every cUtils.OnEverySecond tick.
 * Each tick shows either the active boost countdown, the time until the boost is ready or the idle
 * boost length, and the idle case unsubscribes from the tick.
 */
using UnityEngine;
using UnityEngine.UI;

public class rFarmOverviewCell : MonoBehaviour
{
	public Image managerBg;
	public Image managerIcon;
	public Text detailsText;
	public Text managerNameText;
	public Text managerRankText;
	public GameObject managerBoostTypeBox;
	public Image managerBoostTypeIcon;
	public Text managerBoostTypeText;
	public Text managerBoostTimeText;
	public GameObject cashDetailsBox;
	public Text extractionPerSec;
	public Text contributionPercentage;
	public ProgressBar managerBoostTimeSlider;
	public Image coinImg;


	mManagerBoostInfo managerBoostInfo;
	mPlayerManager managerModel;

	public void Awake()
	{
		coinImg.sprite = cUtils.Singleton.GetCoinSprite();
	}

	void OnEnable()
	{
		cUtils.OnEverySecond += UpdateBoostState;
	}

	void OnDisable()
	{
		cUtils.OnEverySecond -= UpdateBoostState;
	}

	void ManageBoostProgress(float value, float maxValue)
	{
		bool isActive = value > 0f;
		// The slider is hidden whenever the value is 0, as in the idle state.
		if(managerBoostTimeSlider.gameObject.activeSelf != isActive)
			managerBoostTimeSlider.gameObject.SetActive(isActive);
		
		managerBoostTimeSlider.Value = value;
		managerBoostTimeSlider.MaxValue = maxValue;
	}

	public void UpdateBoostState(mPlayerManager playerManagerModel)
	{
		managerModel = playerManagerModel;
		managerBoostInfo = cManager.Singleton.GetManagerBoostInfo(managerModel.Type, managerModel.Rank);
		UpdateBoostState();
	}

	public void UpdateBoostState()
	{
		if(managerBoostInfo == null)
			return;
			
		if(managerModel.RemainingBoostTime > 0)
		{
			managerBoostTimeText.text = "Effect : " + cUtils.Singleton.GetUITimeFormat(managerModel.RemainingBoostTime);
			ManageBoostProgress(managerModel.RemainingBoostTime, managerBoostInfo.BoostTime);
		}
		else if(managerModel.RemainingReadyTime > 0)
		{
			managerBoostTimeText.text = "Ready in " + cUtils.Singleton.GetUITimeFormat(managerModel.RemainingReadyTime);
			// Fills as the cooldown elapses: ReadyTime 600 with 150 seconds left shows 450 of 600.
			ManageBoostProgress(managerBoostInfo.ReadyTime - managerModel.RemainingReadyTime, managerBoostInfo.ReadyTime);
		}
		else
		{
			managerBoostTimeText.text = "Effect : " + (managerBoostInfo.BoostTime / 60) + "m";
			ManageBoostProgress(0f, managerBoostInfo.BoostTime);

			cUtils.OnEverySecond -= UpdateBoostState;
		}
	}
}
