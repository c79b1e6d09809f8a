/*
 * Two-state toggle visual: setting ButtonViewState stores the value and activates OnState or
 * OffState, so exactly one of them is active.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class vSignalButton : MonoBehaviour
{
	public Button button;
	public GameObject OnState;
	public GameObject OffState;

	private bool OnOffState = false;

	public bool ButtonViewState {
		get {
			return OnOffState;

		}
		set {
			InteractableStateChanged (value);
		}
	}


	public void InteractableStateChanged(bool value)
	{
		OnOffState = value;
		OnState.SetActive (OnOffState);
		OffState.SetActive (!OnOffState);
	}
}
