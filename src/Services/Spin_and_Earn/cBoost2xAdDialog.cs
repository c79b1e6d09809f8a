/*
 * Runs the 2x boost ad dialog. Showing it destroys any earlier instance, builds a new dialog view
 * on the current game state and plays an opening punch animation. Confirm asks the reward ad
 * service for a 2x boost ad, then closes. Close plays a shorter punch and destroys the object when
 * that animation ends.
 */
using ProductManagementSDK;
using UnityEngine;

public class cBoost2xAdDialog : Singleton<cBoost2xAdDialog>
{

	private GameObject boost2XDialog;
	private rBoost2xAdDialog boost2XAdDialogReference;

	public void ShowBoost2XDialog()
	{
		// Keeps only one dialog alive when Show is called again before the old one has closed.
		if (boost2XDialog != null) {
			GameObject.Destroy (boost2XDialog);
		}

		Singleton<cGameAudio>.Instance.PlaySFX (kAudio.SFX.MenuOpen);
		boost2XDialog = Singleton<cViewStack>.Instance.CreateView ("Boost2xAdDialog", Singleton<cGame>.Instance.CurrentGameState, CloseButtonClicked, ViewScreenType.Dialog, Layer.Top, false);
		boost2XAdDialogReference = boost2XDialog.GetComponent<rBoost2xAdDialog> ();
		Singleton<cAnimation>.Instance.PlayPunchAnimation(boost2XAdDialogReference.commonDialogUITransform, 0.15f);
		cUtils.ResetRectTranformOffset (boost2XDialog);
	}

	public void ConfirmButtonClicked ()
	{
		Singleton<cRewardAd> .Instance.ShowAdFor2XBoost ();
		Close ();
	}

	public void CloseButtonClicked ()
	{
		Close ();
	}

	public void Close()
	{
		if (boost2XAdDialogReference == null)
		{
			return;
		}
		Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.MenuClose);
		Singleton<cAnimation>.Instance.PlayPunchAnimation(boost2XAdDialogReference.commonDialogUITransform, 0.1f, DestoryUIObjects);
		// Clearing this at once makes later close or confirm clicks during the closing animation
		// return early in Close.
		boost2XAdDialogReference = null;
	}

	public void DestoryUIObjects()
	{
		GameObject.Destroy(boost2XDialog);
	}
}
