/*
 * Runs the rate-us dialog. Open builds a new vRateUs view and reports the opening to the server.
 * The two button handlers, called from rRateUs, record the player's choice in cMasterPrefs and
 * send a server event, closing the view before or after.
 */
using UnityEngine;
using System;
using ProductManagementSDK;

public class cRateus : Singleton<cRateus>
{
	#region Singleton instance

	vRateUs rateusView;

	#endregion

	#region Singleton buildup functions

	public cRateus ()
	{
	}

	#endregion

	#region Rate us Operation

	public void Open()
	{
		rateusView = new vRateUs ();
		rateusView.Open ();

        PMSServerController.SharedInstance().SendEvent(PMSEventName.UIOpenRateApp);
    }

	public void Close()
	{
		if (rateusView == null)
			return;
		rateusView.Close ();
	}

	#endregion

	#region Button Delegate

	public void FiveStrawBtnClicked()
	{
		Close ();
		cMasterPrefs.Instance.IsRateUsComplete = true;
        Application.OpenURL(kGame.kRateUsURL);
        PMSUserData.sharedData().setAppRated(true);
        PMSServerController.SharedInstance().SendEvent(PMSEventName.ButtonClickedFiveStraws);
    }

	public void NoStrawBtnClicked()
	{
		// Each decline adds one to the stored show count, while the five-straw path sets
		// IsRateUsComplete instead.
		cMasterPrefs.Instance.CurrentRateUsShowCount = cMasterPrefs.Instance.CurrentRateUsShowCount + 1;
        PMSServerController.SharedInstance().SendEvent(PMSEventName.ButtonClickedNoStraws);
        Close ();
	}

	#endregion
}
