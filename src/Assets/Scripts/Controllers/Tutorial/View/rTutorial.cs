/*
 * Shows one tutorial dialog step. SetTutorialPanel loads the step's text sprite from Resources,
 * optionally pops in the squareCrowImage and text with scale tweens, and shows the blocker button
 * when asked. Closing destroys the object, sends step-1 analytics or the tutorial-complete events
 * for the purchase-approval step, then notifies cGameplay and the optional callback.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System;

using ProductManagementSDK;

public class rTutorial : MonoBehaviour 
{
	public Button blockerButton;
	public Image squareCrowImage;
	public Image TextBgImage;
	public Image TextImage;

	private bool shouldUseBlocker = false;
	public int stepNumber;

	Action<int> onCloseCallback;

	private void Awake()
	{
		// A blocker tap closes the dialog.
		blockerButton.onClick.AddListener(DestroyObject);
	}

	public void SetTutorialPanel(int stepNumber, bool shouldUseBlocker = false, bool shouldAnimate = false, Action<int> callback = null)
	{
		this.stepNumber = stepNumber;
		this.shouldUseBlocker = shouldUseBlocker;
		blockerButton.gameObject.SetActive(shouldUseBlocker);
		onCloseCallback = callback;
		// The resource name is built from the step number, so step 3 loads "tutorial_text_3";
		// SetNativeSize then matches the image to the sprite.
		TextImage.sprite = Resources.Load("tutorial_text_" + stepNumber, typeof(Sprite)) as Sprite;
		TextImage.SetNativeSize();

		if(shouldAnimate)
		{
			Singleton<cGameAudio>.Instance.PlaySFX(kAudio.SFX.squarecrowEntry);

			squareCrowImage.GetComponent<RectTransform>().localScale = Vector3.zero;
			TextBgImage.GetComponent<RectTransform>().localScale = Vector3.zero;
			TextImage.GetComponent<RectTransform>().localScale = Vector3.zero;

			// The squareCrowImage bounces to 0.33 over 0.5 s, then the text background and text
			// grow to 0.4 over 0.25 s.
			squareCrowImage.GetComponent<RectTransform>().DOScale(new Vector3(0.33f, 0.33f, 1), 0.5f).SetEase(Ease.OutBounce).OnComplete(()=> {

				TextBgImage.GetComponent<RectTransform>().DOScale(new Vector3(0.4f, 0.4f, 1), 0.25f);
				TextImage.GetComponent<RectTransform>().DOScale(new Vector3(0.4f, 0.4f, 1), 0.25f);
			});
		}
		else
		{
			// Without animation only the text pops in; the squareCrowImage and background keep
			// their current scale.
			TextImage.GetComponent<RectTransform>().localScale = Vector3.zero;
			TextImage.GetComponent<RectTransform>().DOScale(new Vector3(0.4f, 0.4f, 1), 0.25f);
		}
	}

	public void DestroyObject()
	{
		// Unity destroys the object at the end of the frame, so the rest of this method still
		// runs.
		Destroy(gameObject);

		if(stepNumber == 1)
		{
			Singleton<cAnalytics>.Instance.SendEvent("TutorialStep-" + stepNumber);
			Singleton<cGameAnalytics>.Instance.SendDesignEvent("TutorialStep" + stepNumber);
		}

		if(stepNumber == (int)kTutorialStep.PurchaseApprovalMessage)
		{
			PMSServerController.SharedInstance().SendEvent(PMSEventName.tutorialComplete);
			PMSUserData.sharedData().setTutorialMode(false);
		}

		Singleton<cGameplay>.Instance.TutorialDialogClosed(stepNumber);

		if(onCloseCallback != null)
			onCloseCallback(stepNumber);
	}
}
