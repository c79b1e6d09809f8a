/*
 * Opens and closes the manager panel for a farm patch, the tractor or the minivan, and reports
 * each open and close as an analytics event through PMSServerController. Open builds a new
 * vFarmManagers view and remembers the manager type and farm patch; Close reads them back to send
 * the matching closed event, then closes and drops the view. Each event carries a text summary:
 * the region, the level, the farm number for farms, and the assigned manager's rank and boost type
 * or an unassigned marker.
 */
using UnityEngine;
using ProductManagementSDK;
public class cFarmManagers : Singleton<cFarmManagers> {
	#region Private Member
	/// <summary>
	/// Non-null only between Open and Close, and Close uses it to tell whether a panel is open.
	/// </summary>
	private vFarmManagers farmManagers;
	private vFarmPatch _playerFarmPatch;
	private ManagerType _type;
	#endregion Private Member
	/// <summary>
	/// open farm managers by passing vFarmPatch. 
	/// (this method will be used to show farm manager module).
	/// </summary>
	/// <param name="playerFarmPatch">Player farm patch.</param>
	public void Open(ManagerType type, vFarmPatch playerFarmPatch = null){
		// For ManagerType.Farmer, playerFarmPatch must be non-null because it is dereferenced
		// below; the null default suits only Tractor and MiniVan.
		farmManagers = new vFarmManagers ();
		farmManagers.Open (type, playerFarmPatch);
		_type = type;
		_playerFarmPatch = playerFarmPatch;
		if (type == ManagerType.Farmer) {
			string assignedString = "unassigned";
			if (playerFarmPatch.playerManager != null) {
				assignedString = playerFarmPatch.playerManager.Rank.ToString() + " " +playerFarmPatch.playerManager.BoostType.ToString();
			}
			// For example, level 12, farm number 3 and no manager give "<region> - Lvl 12 - Farm3
			// unassigned".
			string dataSent = cGameplay.Instance.CurrentRegionID.ToString () + " - Lvl " + playerFarmPatch.playerFarmModel.Level + 
				" - Farm" + playerFarmPatch.playerFarmModel.FarmNumber + " " +  assignedString; 
			PMSServerController.SharedInstance ().SendEvent (PMSEventName.UIOpenFarmManager,dataSent);
		} else if (type == ManagerType.Tractor) {
			string assignedString = "unassigned";
			if (cGameplay.Instance.PlayerTractorManager != null) {
				assignedString = cGameplay.Instance.PlayerTractorManager.Rank.ToString() + " " + cGameplay.Instance.PlayerTractorManager.BoostType.ToString ();
			}
			string dataSent = cGameplay.Instance.CurrentRegionID.ToString () + " - Lvl " + cGameplay.Instance.PlayerTractor.Level + " " +  assignedString; 
			PMSServerController.SharedInstance ().SendEvent (PMSEventName.UIOpenCollectionManager,dataSent);
		} else if (type == ManagerType.MiniVan) {
			string assignedString = "unassigned";
			if (cGameplay.Instance.PlayerMiniVanManager != null) {
				assignedString = cGameplay.Instance.PlayerMiniVanManager.Rank.ToString() + " " + cGameplay.Instance.PlayerMiniVanManager.BoostType.ToString ();
			}
			string dataSent = cGameplay.Instance.CurrentRegionID.ToString () + " - Lvl " + cGameplay.Instance.PlayerMiniVan.Level + " " +  assignedString; 
			PMSServerController.SharedInstance ().SendEvent (PMSEventName.UIOpenShippingManager,dataSent);
		}
	}

	/// <summary>
	/// Closes the farm managers view,
	/// (used when farm managers view is closed).
	/// </summary>
	public void Close() {
		// Close without a prior Open, or a second Close, does nothing.
		if(farmManagers != null) {
			if (_type == ManagerType.Farmer) {
				string assignedString = "Unassigned";
				// Manager state is read at close time, so an assignment made while the panel was
				// open shows in the closed event but not in the opened one.
				if (_playerFarmPatch.playerManager != null) {
					assignedString = _playerFarmPatch.playerManager.Rank.ToString () + " " + _playerFarmPatch.playerManager.BoostType.ToString ();
				}
				string dataSent = cGameplay.Instance.CurrentRegionID.ToString () + " - Lvl " + _playerFarmPatch.playerFarmModel.Level +
								  " - Farm" + _playerFarmPatch.playerFarmModel.FarmNumber + " " + assignedString; 
				PMSServerController.SharedInstance ().SendEvent (PMSEventName.UIClosedFarmManager, dataSent);
			} else if (_type == ManagerType.Tractor) {
				string assignedString = "Unassigned";
				if (cGameplay.Instance.PlayerTractorManager != null) {
					assignedString = cGameplay.Instance.PlayerTractorManager.Rank.ToString () + " " + cGameplay.Instance.PlayerTractorManager.BoostType.ToString ();
				}
				string dataSent = cGameplay.Instance.CurrentRegionID.ToString () + " - Lvl " + cGameplay.Instance.PlayerTractor.Level + " " + assignedString; 
				PMSServerController.SharedInstance ().SendEvent (PMSEventName.UIClosedCollectionManager, dataSent);
			} else if (_type == ManagerType.MiniVan) {
				string assignedString = "Unassigned";
				if (cGameplay.Instance.PlayerMiniVanManager != null) {
					assignedString = cGameplay.Instance.PlayerMiniVanManager.Rank.ToString () + " " + cGameplay.Instance.PlayerMiniVanManager.BoostType.ToString ();
				}
				string dataSent = cGameplay.Instance.CurrentRegionID.ToString () + " - Lvl " + cGameplay.Instance.PlayerMiniVan.Level + " " + assignedString; 
				PMSServerController.SharedInstance ().SendEvent (PMSEventName.UIClosedShippingManager, dataSent);
			}


			// The view is closed only after the event is sent, then released so that a later Close
			// does nothing.
			farmManagers.Close ();
			farmManagers = null;
		}
	}
}
