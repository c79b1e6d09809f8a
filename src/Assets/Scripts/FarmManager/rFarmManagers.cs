using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// view script for farm manager's Ui, attach to farm manager ui prefab
/// </summary>
public class rFarmManagers : MonoBehaviour {
    
    //Farm manager UI transform
    public Transform farmManagersUITransform;
    //Unity Event blocker button
    public Button blockerBtn;
    //heading Txt of the UI
    public Text headingTxt;
    //UI close button
    public Button closeBtn;
    //heading Txt of assigned Manager
    public Text assignedManagerHeadingTxt;
    //Assigned mager parent gameObject
    public Transform assignedManagerParent;
    //Unassigned managers heading txt
    public Text unassignedManagerHeadingTxt;
    //cost of next manager
    public Text nextManagerCostTxt;
    //parent of unassigned managers
    public Transform unassignedManagersParent;
    //coin image
    public Image costTypeImg;
    
    public Button hireManagerBtn;
    
    public Text hireManagerBtnTxt;

    public ScrollRect unassignedManagersScrollRect;
    //reference of farm Managers view
    public vFarmManagers farmManagersView;
 

    private void Awake()
    {
        // The coin sprite is set once in Awake.
        costTypeImg.sprite = Singleton<cUtils>.Instance.GetCoinSprite();
        closeBtn.onClick.AddListener(CloseBtnClicked);
        hireManagerBtn.onClick.AddListener(HireManagerBtnClicked);
        // Clicking the blocker closes the panel exactly like the close button.
        blockerBtn.onClick.AddListener(CloseBtnClicked);
    }
    private void OnEnable()
    {
        // While enabled, every coin change rebuilds the manager rows through
        // PopulateFarmManagersObject.
        cPlayer.OnPlayerCoinsChange += OnPlayerCoinsChange;
    }
    private void OnDisable()
    {
        // Unsubscribed on disable so coin changes do not reach a hidden or destroyed panel.
        cPlayer.OnPlayerCoinsChange -= OnPlayerCoinsChange;
    }

    #region Button Callbacks
    /// <summary>
    /// callback when close button is clicked
    /// </summary>
    private void CloseBtnClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        //close Managers UI
        Singleton<cFarmManagers>.Instance.Close();
    }
    /// <summary>
    /// callback when hire manager button is clicked
    /// </summary>
    private void HireManagerBtnClicked()
    {
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.ButtonClick);
        //hire a new manager
        farmManagersView.HireManager();
    }
    /// <summary>
    /// Update button looks based on  whether its clickable
    /// </summary>
    /// <param name="isClickable"></param>
    public void UpdateHireManagerButtonState(bool isClickable)
    {
        
        // Only interactable changes; the label and cost text are left as they are.
        hireManagerBtn.interactable = isClickable;
    }
    #endregion
    public void OnPlayerCoinsChange()
    {
        farmManagersView.PopulateFarmManagersObject();
    }
}
