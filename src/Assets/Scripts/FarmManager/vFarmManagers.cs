using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ProductManagementSDK;
/// <summary>
///The View of FarmManager UI, loads and places data in the ui
/// </summary>
public class vFarmManagers
{
    //game object of farm managers ui
    private GameObject farmManagersObject;
    //reference objec of view class, script attached to farm manager ui prefab 
    private rFarmManagers farmManagersReferences;
    //reference object of farm view which this manager is attached to
    private vFarmPatch playerFarmPatch;
    //Curent type of manager which the this view represents
    private ManagerType managerType;
    //Assigned Manager Row Game Object
    private rFarmManager currentAssignedManagerRow;
    //cost of the next farm Manager - set while  populating data
    private double nextManageCost = 100;//minimum manager cost, so that tutorial works correctly
    /// <summary>
    /// Tutorial arrow on the hire button; kept so it is only added once and can be removed after a
    /// hire.
    /// </summary>
    private GameObject hireManagerArrow;

    #region open methods
    /// <summary>
    /// function to open the farm Managers UI
    /// ManagerType type - indicates the type of managers shown
    /// vFarmPatch playerFarmPatch - the farm the managers are assigned to
    /// </summary>
    public void Open(ManagerType type,vFarmPatch playerFarmPatch=null)
    {
        // Open must be called before any other method, since they all use the view references set
        // here.
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.MenuOpen);
        
        //get the reference for the ui gameobject
        farmManagersObject = Singleton<cViewStack>.Instance.CreateView("FarmManagers", GameState.GamePlay, Singleton<cFarmManagers>.Instance.Close, ViewScreenType.Dialog,Layer.Medium);
        //get the reference of the view class in the ui gameobject
        farmManagersReferences = farmManagersObject.GetComponent<rFarmManagers>();
        //play the popup animation
        Singleton<cAnimation>.Instance.PlayPunchAnimation(farmManagersReferences.farmManagersUITransform, 0.15f);
        //set the reference view class object in the rFarmManagers script so it can be used for cross script access
        farmManagersReferences.farmManagersView = this;
        // Both fields are set before SetupFarmManagersObject, which reads them. The Farmer type
        // needs a non-null playerFarmPatch, because PopulateManagers and GetCurrentManager
        // dereference it.
        this.managerType = type;
        this.playerFarmPatch = playerFarmPatch;
        //populate values in ui 
        SetupFarmManagersObject();
        
    }
    #endregion

    #region close methods
    /// <summary>
    /// closes the farm ui object
    /// </summary>
    public void Close()
    {
        // The object is destroyed only from the close animation's completion callback, so the
        // dialog stays visible until the punch animation ends.
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.MenuClose);
        // anmiate for close
        Singleton<cAnimation>.Instance.PlayPunchAnimation(farmManagersReferences.farmManagersUITransform, 0.1f, DestoryUIObjects);
    }
    /// <summary>
    /// destroy the farm ui object
    /// </summary>
    public void DestoryUIObjects()
    {
        // Destroying the root also removes every manager row, since the rows are its children.
        UnityEngine.Object.Destroy(farmManagersObject);

    }
    #endregion

    #region Data Population methods
    /// <summary>
    /// set header text and the cost of the manager
    /// </summary>
    public void PopulateFarmManagersObject()
    {

        // Recomputed on every refresh, so after a hire the label and button show the cost of the
        // following manager.
        nextManageCost = Singleton<cManager>.Instance.GetNextManagerCost(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID,managerType);
        farmManagersReferences.nextManagerCostTxt.text = Singleton<cUtils>.Instance.GetUICurrency(nextManageCost);
        // A cost equal to the coin total counts as affordable; only a strictly higher cost
        // disables the button and turns the label red.
        if (nextManageCost > Singleton<cPlayer>.Instance.GetTotalCoins())
        {
            farmManagersReferences.UpdateHireManagerButtonState(false);
            farmManagersReferences.nextManagerCostTxt.color = kGame.kTextRedColor;
        }
        else
        {
            farmManagersReferences.UpdateHireManagerButtonState(true);
            farmManagersReferences.nextManagerCostTxt.color = Color.white;
        }
        // "Farm Manager" is the default, used for Farmer and for any type other than Tractor and
        // MiniVan.
        farmManagersReferences.headingTxt.text = "Farm Manager";
        if (managerType == ManagerType.Tractor)
        {
            farmManagersReferences.headingTxt.text = "Collection Manager";
        }
        else
        {
            if (managerType == ManagerType.MiniVan)
            {
                farmManagersReferences.headingTxt.text = "Shipping Manager";
            }
        }
        
               
    }
    /// <summary>
    /// set update all the data objects ui involved
    /// </summary>
    public void SetupFarmManagersObject()
    {
        PopulateFarmManagersObject();
        PopulateManagers();        
      
    }
    /// <summary>
    /// adds the assigned manager section and also adds the unassigned managers section
    /// </summary>
    public void PopulateManagers()
    {
        // Only managers of this type in the current continent and region are listed.
        List<mPlayerManager> managerModels = Singleton<cManager>.Instance.GetManagers(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, managerType);

        // Stays -1 when no tractor or minivan manager is assigned, so no row goes to the assigned
        // slot.
        int currentId = -1;
        switch (managerType)
        {
            //check which manager is currently assigned
            case ManagerType.Farmer:
                currentId = playerFarmPatch.playerFarmModel.ManagerID;
                break;
            case ManagerType.Tractor:
                if(Singleton<cGameplay>.Instance.PlayerTractorManager!=null)
                    currentId = Singleton<cGameplay>.Instance.PlayerTractorManager.ID;
                break;
            case ManagerType.MiniVan:
                if(Singleton<cGameplay>.Instance.PlayerMiniVanManager!=null)
                    currentId = Singleton<cGameplay>.Instance.PlayerMiniVanManager.ID;
                break;
        }
        
        for (int i = 0; i < managerModels.Count; i++)
        {
            mPlayerManager currentManager = managerModels[i];
            // The manager held by this farm or vehicle gets the assigned slot. Managers assigned
            // elsewhere (IsAssigned with another ID) get no row at all.
            if (currentManager.ID == currentId)
            {
                //add the assigned managers row and set the data 
                AddAssignedManagerRow(out GameObject managerRowObject);
                SetManagerRow(managerRowObject, currentManager);
            }else if (!currentManager.IsAssigned) { //managers not assigned currenlty, thus sortable
                //add the unassigned managers row and set the data
                Vector2 sizeDelta = farmManagersReferences.unassignedManagersParent.GetComponent<RectTransform>().sizeDelta;
                // Each unassigned row grows the scroll content by 130 units so it stays
                // scrollable. For example, three rows add 390. HireManager and the overview use
                // the same 130 row height.
                sizeDelta.y = sizeDelta.y + 130;
                farmManagersReferences.unassignedManagersParent.GetComponent<RectTransform>().sizeDelta = sizeDelta;
                AddUnassignedManagerRow(out GameObject managerRowObject);
                SetManagerRow(managerRowObject, currentManager);
            }
        }
        int managerCount = Singleton<cManager>.Instance.GetManagersCount();
        // The arrow shows only when no manager has been hired yet, corn is still locked, and the
        // player has at least 100 coins. 100 is also the starting value of nextManageCost.
        if(managerCount<=0 && !Singleton<cGameplay>.Instance.IsCornUnlocked() && Singleton<cPlayer>.Instance.GetTotalCoins()>=100)
        {
            AddHireManagerArrow();

        }
        
    }
    private void AddHireManagerArrow()
    {
        // Guards against stacking a second arrow when the list is populated again.
        if (hireManagerArrow == null)
        {
            hireManagerArrow = cUtils.AddTutorialArrow(farmManagersReferences.hireManagerBtn.transform, 30f);
        }
    }
    private void RemoveHireManagerArrow()
    {
        if (hireManagerArrow != null)
        {
            // Unity reports a destroyed object as null, so AddHireManagerArrow can create a new
            // arrow later.
            Object.Destroy(hireManagerArrow);
        }
    }
    /// <summary>
    /// adds the assigned manager row
    /// </summary>
    /// <param name="managerRowObject"></param>
    private void AddAssignedManagerRow(out GameObject managerRowObject)
    {
        // The position passed to Instantiate is overwritten just below. The row is centred in its
        // parent by resetting localPosition.
        managerRowObject = UnityEngine.Object.Instantiate(Resources.Load("AssignedManager", typeof(GameObject)) as GameObject, new Vector3(0, -20, 0), Quaternion.identity, farmManagersReferences.assignedManagerParent);
        managerRowObject.GetComponent<RectTransform>().localPosition=new Vector3(0, 0, 0);
        // Kept so that AssignManager can destroy this row when the manager is replaced. Only the
        // latest assigned row is tracked.
        currentAssignedManagerRow = managerRowObject.GetComponent<rFarmManager>();
        currentAssignedManagerRow.sellBtn.gameObject.SetActive(false);

    }
    /// <summary>
    /// adds the unassigned manager row
    /// </summary>
    /// <param name="managerRowObject"></param>
    private GameObject unassignedManagerRowPrefab;
    /// <summary>
    /// The prefab is loaded from Resources once and reused for every unassigned row.
    /// </summary>
    private void AddUnassignedManagerRow(out GameObject managerRowObject)
    {
        if (unassignedManagerRowPrefab == null)
        {
            unassignedManagerRowPrefab = Resources.Load<GameObject>("Manager");
        }
        managerRowObject = UnityEngine.Object.Instantiate(unassignedManagerRowPrefab, Vector3.zero, Quaternion.identity, farmManagersReferences.unassignedManagersParent);
        rFarmManager farmManagerView= managerRowObject.GetComponent<rFarmManager>();

        managerRowObject.transform.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);      
       
        farmManagerView.assignBtnTxt.text = "Assign";
      
        managerRowObject.GetComponent<rFarmManager>().sellBtn.gameObject.SetActive(false);

    }
    /// <summary>
    /// set data in the managerRowObject
    /// </summary>
    /// <param name="managerRowObject"></param>
    /// <param name="managerModel"></param>
    private void SetManagerRow(GameObject managerRowObject, mPlayerManager managerModel)
    {
        // The back-reference lets the row call AssignManager. The model is set before
        // SetBoostListener and the boost refresh, which take no arguments.
        rFarmManager farmManagerView = managerRowObject.GetComponent<rFarmManager>();
        farmManagerView.farmManagersView = this;
        farmManagerView.managerModel = managerModel;
        farmManagerView.SetBoostListener();
        farmManagerView.nameTxt.text = managerModel.Name;
        farmManagerView.rankTxt.text = managerModel.Rank.ToString();
        farmManagerView.boostBtnType.sprite= Singleton<cUtils>.Instance.GetManagerBoostType(managerModel.Type, managerModel.BoostType);
        SetManagerBoostInfo(farmManagerView, managerModel);
        
        // Rank picks the background colour and portrait. Any other rank keeps the prefab's
        // defaults.
        switch (managerModel.Rank)
        {
            case ManagerRank.Executive:
                farmManagerView.pictureBgImg.color= kGame.kBGBlueColor;
                farmManagerView.pictureImg.sprite= Singleton<cUtils>.Instance.GetManagerSprite(ManagerRank.Executive);
                break;
            case ManagerRank.Senior:
                farmManagerView.pictureBgImg.color= kGame.kBGYellowColor;
                farmManagerView.pictureImg.sprite= Singleton<cUtils>.Instance.GetManagerSprite(ManagerRank.Senior);
                break;
            case ManagerRank.Junior:
                farmManagerView.pictureBgImg.color= kGame.kBGGreenColor;
                farmManagerView.pictureImg.sprite= Singleton<cUtils>.Instance.GetManagerSprite(ManagerRank.Junior);
                break;
        }
        // Resizes the portrait to the pixel size of the sprite just assigned, since the rank
        // sprites can differ in size.
        farmManagerView.pictureImg.SetNativeSize();       
    }
    /// <summary>
    /// Set boost details for the manager
    /// </summary>
    /// <param name="managerRowObject"></param>
    /// <param name="managerModel"></param>
    private void SetManagerBoostInfo(rFarmManager managerRowObject, mPlayerManager managerModel)
    {
        managerRowObject.UpdateBoostState();

        float boostFactor = Singleton<cManager>.Instance.GetManagerBoostFactor(managerModel.Type, managerModel.Rank, managerModel.BoostType);
        // The cast truncates, so a factor of 1.5 prints as "1x". Only the walking-speed label
        // prints the raw factor, e.g. "1.5x". The vFarmOverview labels use the same rules.
        int boostInPercentage = (int)(boostFactor);
        switch (managerModel.BoostType)
        {
            case ManagerBoostType.UpgradeCost:
                //Upgrade cost
                managerRowObject.boostTypeTxt.text="-" + boostInPercentage + "% Upgrade Cost";
                break;
            case ManagerBoostType.WorkingSpeed:
                //working speed
                managerRowObject.boostTypeTxt.text= boostInPercentage + "x Loading Speed Boost";
                if (managerModel.Type == ManagerType.Farmer)
                {
                    managerRowObject.boostTypeTxt.text = boostInPercentage + "x Farming Speed Boost";

                }
                break;
            case ManagerBoostType.MovementSpeed:
                //moving speed
                managerRowObject.boostTypeTxt.text = boostFactor + "x Walking Speed Boost";
                if (managerModel.Type == ManagerType.Tractor)
                {
                    managerRowObject.boostTypeTxt.text = boostInPercentage + "x Movement Speed Boost";
                }
                break;
            // Every other boost type is labelled as load expansion.
            default:
                //loading capacity
                managerRowObject.boostTypeTxt.text = boostInPercentage + "x Load Expansion";
                break;
        }
        
        
    }
    #endregion
    #region Do Methods
    /// <summary>
    /// Hire the manager with the next manage cost
    /// </summary>
    public void HireManager()
    {
        // The cost is fetched again rather than read from the field, so the charge matches the
        // current manager count.
        nextManageCost = Singleton<cManager>.Instance.GetNextManagerCost(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID, managerType);
        // Only the current continent's coins are counted and charged.
        double currency = Singleton<cPlayer>.Instance.GetTotalCoins(Singleton<cGameplay>.Instance.CurrentContinentID);
        if (currency<nextManageCost)
        {
            Debug.Log("Dont Have Enough Currency");
            PMSServerController.SharedInstance().SendEvent(PMSEventName.ButtonClickedHireManager, "Not Enough Cash");
            return;
        }
        // Flooring only lowers the cost, so the check above still holds. For example, 150.75
        // charges 150.
        nextManageCost = System.Math.Floor(nextManageCost);
        Singleton<cPlayer>.Instance.SubtractCoins(Singleton<cGameplay>.Instance.CurrentContinentID, nextManageCost);
        
        Singleton<cParticles>.Instance.PlayCoinsSpendingAnimation(farmManagersReferences.hireManagerBtn.transform.position);
        Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.HireManager);
        //hire the manager
        mPlayerManager hiredManager = Singleton<cManager>.Instance.HireManager(Singleton<cGameplay>.Instance.CurrentContinentID, Singleton<cGameplay>.Instance.CurrentRegionID,managerType);
        eMissionEvents.UpdateHireManagersMission(1);
        GameObject managerRowObject;
        // Checked after hiring: the new manager fills the slot only when it is empty; otherwise it
        // joins the unassigned list.
        if(GetCurrentManager() == null)
        {
            //if no manager is present in the farm assign it to the farm
            switch (managerType)
            {
                case ManagerType.Farmer:
                    playerFarmPatch.AssignManager(hiredManager);
                    break;
                case ManagerType.Tractor:
                    Singleton<cGameplay>.Instance.AssignTractorManager(hiredManager);
                    break;
                case ManagerType.MiniVan:
                    Singleton<cGameplay>.Instance.AssignMiniVanManager(hiredManager);
                    break;
            }
            //adda assigned manager row
            AddAssignedManagerRow(out managerRowObject);
            // Punches the assigned section. The scroll default still moves the unassigned list to
            // its bottom.
            AnimateManagerRow(farmManagersReferences.assignedManagerParent);
        }
        else
        {
            //add an unassigned manger row
            Vector2 sizeDelta = farmManagersReferences.unassignedManagersParent.GetComponent<RectTransform>().sizeDelta;
            sizeDelta.y = sizeDelta.y + 130;
            farmManagersReferences.unassignedManagersParent.GetComponent<RectTransform>().sizeDelta = sizeDelta;
            AddUnassignedManagerRow(out managerRowObject);
            // Scrolls to the bottom, where the new row is appended, and punches that row.
            AnimateManagerRow(managerRowObject.transform);
        }
        SetManagerRow(managerRowObject, hiredManager);
        // Refreshes the cost label and button state after the coins were spent.
        PopulateFarmManagersObject();
        RemoveHireManagerArrow();
        Singleton<cAdjust>.Instance.SendEvent(AdjustEventType.HireManager);
        Singleton<cAnalytics>.Instance.SendEvent("HireManager", managerType.ToString());
        PMSServerController.SharedInstance().SendEvent(PMSEventName.ButtonClickedHireManager, hiredManager.Rank + " " + hiredManager.BoostType.ToString());
    }

    private void SortUnassignedManagerRow()
    {
    }
    private void AnimateManagerRow(Transform rowObject, bool scroll = true)
    {
        if (scroll)
        {
            // In a Unity ScrollRect, 0 is the bottom.
            farmManagersReferences.unassignedManagersScrollRect.verticalNormalizedPosition = 0;
        }
        //play the punch animation
        Singleton<cAnimation>.Instance.PlayPunchAnimation(rowObject, 0.15f);
    }
    /// <summary>
    /// on assignment of a new manager
    /// </summary>
    /// <param name="managerModel"></param>
    /// <param name="currentRowObject"></param>
    public void AssignManager(mPlayerManager managerModel, rFarmManager currentRowObject)
    {
        // Clicking the manager that already holds the slot only unassigns it: it moves to the
        // unassigned list and no new assigned row is made. In every case the clicked row is
        // destroyed at the end, because a fresh row replaces it.
        bool adddNewAssignedManager = true;
        
        mPlayerManager currentManager = GetCurrentManager();
        //if a manager is present, then replace it with the new manager
        if (currentManager != null)
        {
            if (currentManager.ID == managerModel.ID)
            {
                adddNewAssignedManager = false;
            }
            //order to reassign the manager
            //add new UnassignedManagerRow
            GameObject managerRowObject;
            // The replaced manager gets a new unassigned row.
            AddUnassignedManagerRow(out managerRowObject);
            // set the data of the newly instantiated row by using the data of the replaced manager
            SetManagerRow(managerRowObject, currentManager);
            //animate the new row added
            AnimateManagerRow(managerRowObject.transform);
            // The slot is emptied before the new manager is assigned. For Tractor and MiniVan, the
            // flag passed is true only when the same manager was clicked.
            switch (managerType)
            {
                case ManagerType.Farmer:
                    playerFarmPatch.UnassignManager();
                    break;
                case ManagerType.Tractor:
                    Singleton<cGameplay>.Instance.UnassignTractorManager(!adddNewAssignedManager);
                    break;
                case ManagerType.MiniVan:
                    Singleton<cGameplay>.Instance.UnassignMiniVanManager(!adddNewAssignedManager);
                    break;
            }
            //destroy current assigned row
            UnityEngine.Object.Destroy(currentAssignedManagerRow.gameObject);
        }
        if (adddNewAssignedManager)
        {
            //order to assign the new manager
            switch (managerType)
            {
                case ManagerType.Farmer:
                    playerFarmPatch.AssignManager(managerModel);
                    break;
                case ManagerType.Tractor:
                    Singleton<cGameplay>.Instance.AssignTractorManager(managerModel);
                    break;
                case ManagerType.MiniVan:
                    Singleton<cGameplay>.Instance.AssignMiniVanManager(managerModel);
                    break;
            }
            //create a new assigned manager row
            GameObject managerRowObject;
            AddAssignedManagerRow(out managerRowObject);
            //set the data of the assigned manager
            SetManagerRow(managerRowObject, managerModel);
            //animate the new row added
            AnimateManagerRow(managerRowObject.transform);
        }
        
      
        //destroy current row of unassigned manager
        UnityEngine.Object.Destroy(currentRowObject.gameObject);
    }
    #endregion

    /// <summary>
    /// Returns null when nothing holds the slot. Farmer requires playerFarmPatch.
    /// </summary>
    private mPlayerManager GetCurrentManager()
    {
        mPlayerManager currentManager = null;
        switch (managerType)
        {
            //check which manager is currently assigned
            case ManagerType.Farmer:
                if (playerFarmPatch.playerManager != null)
                    currentManager = playerFarmPatch.playerManager;
                break;
            case ManagerType.Tractor:
                if (Singleton<cGameplay>.Instance.PlayerTractorManager != null)
                    currentManager = Singleton<cGameplay>.Instance.PlayerTractorManager;
                break;
            case ManagerType.MiniVan:
                if (Singleton<cGameplay>.Instance.PlayerMiniVanManager != null)
                    currentManager = Singleton<cGameplay>.Instance.PlayerMiniVanManager;
                break;
        }
        return currentManager;
    }
}
