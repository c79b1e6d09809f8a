using UnityEngine;
using ProductManagementSDK;
public class cFarmManagers : Singleton<cFarmManagers> {
	#region Private Member
	private vFarmManagers farmManagers;
	private vFarmPatch _playerFarmModel;
	private ManagerType _type;
	#endregion Private Member
	/// <summary>
	/// open farm managers by passing vFarmPatch. 
	/// (this method will be used to show farm manager module).
	/// </summary>
	/// <param name="playerFarmModel">Player farm model.</param>
	public void Open(ManagerType type, vFarmPatch playerFarmModel = null){
		farmManagers = new vFarmManagers ();
		farmManagers.Open (type, playerFarmModel);
		_type = type;
		_playerFarmModel = playerFarmModel;
		if (type == ManagerType.Farmer) {
			string assignedString = "unassigned";
			if (playerFarmModel.playerManager != null) {
				ManagerRank rank = playerFarmModel.playerManager.Rank;
				assignedString = rank.ToString() + " " +playerFarmModel.playerManager.BoostType.ToString();
			}
			string dataSent = cGameplay.Instance.CurrentRegionID.ToString () + " - Lvl " + playerFarmModel.playerFarmModel.Level + 
				" - Farm" + playerFarmModel.playerFarmModel.FarmNumber + " " +  assignedString; 
			PMSServerController.SharedInstance ().SendEvent (PMSEventName.UIOpenFarmManager,dataSent);
		} else if (type == ManagerType.Tractor) {
			string assignedString = "unassigned";
			if (cGameplay.Instance.PlayerTractorManager != null) {
				ManagerRank rank = cGameplay.Instance.PlayerTractorManager.Rank;
				assignedString = rank.ToString() + " " + cGameplay.Instance.PlayerTractorManager.BoostType.ToString ();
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
		if(farmManagers != null) {
			if (_type == ManagerType.Farmer) {
				string assignedString = "Unassigned";
				if (_playerFarmModel.playerManager != null) {
					ManagerRank rank = _playerFarmModel.playerManager.Rank;
					assignedString = rank.ToString () + " " + _playerFarmModel.playerManager.BoostType.ToString ();
				}
				string dataSent = cGameplay.Instance.CurrentRegionID.ToString () + " - Lvl " + _playerFarmModel.playerFarmModel.Level +
								  " - Farm" + _playerFarmModel.playerFarmModel.FarmNumber + " " + assignedString; 
				PMSServerController.SharedInstance ().SendEvent (PMSEventName.UIClosedFarmManager, dataSent);
			} else if (_type == ManagerType.Tractor) {
				string assignedString = "Unassigned";
				if (cGameplay.Instance.PlayerTractorManager != null) {
					ManagerRank rank = cGameplay.Instance.PlayerTractorManager.Rank;
					assignedString = rank.ToString () + " " + cGameplay.Instance.PlayerTractorManager.BoostType.ToString ();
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


			farmManagers.Close ();
			farmManagers = null;
		}
	}
}
