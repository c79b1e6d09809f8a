using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// view script for farm manager, attach to farm manager prefab
/// </summary>
public class rFarmManager : MonoBehaviour
{
    //image bg
    public Image pictureBgImg;
    //image of Manager ranking
    public Image pictureImg;
    //name of farm manager
    public Text nameTxt;
    //rank of farm manager
    public Text rankTxt;
    //assign button
    public Button assignBtn;
    //assign button text
    public Text assignBtnTxt;
    
    public Button sellBtn;
    
    //effect of the boost
    public Text effectTxt;
    //remaining time for the boost
    public Text boostTimeTxt;
    //text showing boost type 
    public Text boostTypeTxt;
    //boost Button
    public Button boostBtn;
    //ICon Image of boost type
    public Image boostBtnType;
    //progress bar showing boost is in progress
    public ProgressBar boostProgress;

    //reference of farmManagersView
    public vFarmManagers farmManagersView;
    //reference of managerModel
    public mPlayerManager managerModel;
    //static data of type of manager
    private mManagerBoostInfo managerBoostInfo;


    private void Awake()
    {
        assignBtn.onClick.AddListener(AssignBtnClicked);
        boostBtn.interactable = false;

    }
    /// <summary>
    /// Set Boost Button listener
    /// </summary>
    public void SetBoostListener()
    {
        // Call once per row; each call adds another click listener.
        boostBtn.onClick.AddListener(BoostBtnClicked);
        ManagerBoostBtnTouch();
    }

    private void OnEnable()
    {
        // Ticks only while enabled; OnDisable removes the handler so hidden rows stop updating.
        cUtils.OnEverySecond += UpdateBoostState;
    }
    private void OnDisable()
    {
        cUtils.OnEverySecond -= UpdateBoostState;
    }

    /// <summary>
    /// Manages the boost progress bar
    /// </summary>
    /// <param name="value"></param>
    /// <param name="maxValue"></param>
    private void ManageBoostProgress(float value, float maxValue)
    {
        //check if there is boost in progress, then show the progress bar, close if not
        bool show = value > 0 ? true : false;
        // Toggled only on change, since this runs every second.
        if (boostProgress.gameObject.activeSelf != show)
        {
            boostProgress.gameObject.SetActive(show);
        }

        boostProgress.Value = value;
        boostProgress.MaxValue = maxValue;
    }
    /// <summary>
    /// Updates the Boost timer and progress bar
    /// </summary>
    public void UpdateBoostState()
    {
        // Looked up once and cached, so a later change to managerModel's Type or Rank keeps the
        // old boost info.
        if (managerBoostInfo == null)
        {
            managerBoostInfo = Singleton<cManager>.Instance.GetManagerBoostInfo(managerModel.Type, managerModel.Rank);
        }
        //check if there is remaning boost time
        if (managerModel.RemainingBoostTime > 0)
        {
            boostTimeTxt.text = "Effect : " + Singleton<cUtils>.Instance.GetUITimeFormat(managerModel.RemainingBoostTime);
            ManageBoostProgress(managerModel.RemainingBoostTime, managerBoostInfo.BoostTime);
        }
        //check if remaining ready time is there
        else if (managerModel.RemainingReadyTime > 0)
        {
            boostTimeTxt.text = "Ready in " + Singleton<cUtils>.Instance.GetUITimeFormat(managerModel.RemainingReadyTime);
            // The bar fills with elapsed ready time: ReadyTime 600 with 150 remaining gives 450 of
            // 600.
            ManageBoostProgress(managerBoostInfo.ReadyTime - managerModel.RemainingReadyTime, managerBoostInfo.ReadyTime);
        }
        else
        {
            // The idle state shows the full boost length in minutes; BoostTime 300 reads "Effect :
            // 5m".
            boostTimeTxt.text = "Effect : " + managerBoostInfo.BoostTime / 60 + "m";
            ManageBoostProgress(0, managerBoostInfo.BoostTime);
            
            // Nothing is left to count down, so ticks stop until OnEnable subscribes again.
            cUtils.OnEverySecond -= UpdateBoostState;
        }
    }

    #region Button Callbacks
    /// <summary>
    /// IsCliked callback for assign button
    /// </summary>
    private void AssignBtnClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        //assign Manager
        farmManagersView.AssignManager(managerModel, this);
    }
    /// <summary>
    /// Activate ManagerBoost
    /// </summary>
    private void BoostBtnClicked()
    {
        // Disabled first so further clicks do nothing; only ManagerBoostBtnTouch turns it back on.
        boostBtn.interactable = false;
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        //activate Manager Boost
        Singleton<cGameplay>.Instance.ActivateManagerBoost(managerModel);
    }
    #endregion

    /// <summary>
    /// Manage BoostBtn availablity
    /// </summary>
    private void ManagerBoostBtnTouch()
    {
        boostBtn.interactable = false;
        // Enabled only for an assigned manager whose RemainingReadyTime is below zero.
        if (managerModel.RemainingReadyTime < 0 && managerModel.IsAssigned)
        {
            boostBtn.interactable = true;
        }
    }
}
