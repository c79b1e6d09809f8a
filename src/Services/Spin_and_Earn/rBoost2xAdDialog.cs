/*
 * Scene component of the 2x boost dialog. Awake wires the close, blocker and confirm buttons, and
 * each click is forwarded to the cBoost2xAdDialog singleton, which handles the dialog itself.
 */
using ProductManagementSDK;
using UnityEngine;
using UnityEngine.UI;

public class rBoost2xAdDialog : MonoBehaviour
{
	public Transform commonDialogUITransform;
	public Button blockerButton; 
	public Button closeBtn;
	public Button confirmBtn;

	public void Awake()
	{
		closeBtn.onClick.AddListener(CloseButtonClicked);
		// Tapping the blocker behind the dialog also counts as a close.
		blockerButton.onClick.AddListener(CloseButtonClicked);
		confirmBtn.onClick.AddListener (ConfirmButtonClicked);
	}

	public void CloseButtonClicked()
	{
		Singleton<cBoost2xAdDialog>.Instance.CloseButtonClicked();
	}

	public void ConfirmButtonClicked ()
	{
		Singleton<cBoost2xAdDialog>.Instance.ConfirmButtonClicked ();
	}

}
