/*
 * Reference holder for the settings prefab. Awake hooks the five buttons; each handler plays the
 * click sound and forwards to cSettings. The Manage methods let vSettings set the three
 * vSignalButton on/off visuals.
 */
using UnityEngine;
using UnityEngine.UI;


public class rSettings : MonoBehaviour
{
	public Transform settingUITransform;

	public Button blockerButton;

	public Button closeButton;

	public Button soundButton;

	public Button musicButton;

	public Button notificationButton;

	public vSignalButton soundButtonState;

	public vSignalButton musicButtonState;

	public vSignalButton notificationButtonState;


	public void Awake()
	{
		closeButton.onClick.AddListener(CloseButtonClicked);
		// Tapping the blocker behind the dialog closes it the same way the close button does.
		blockerButton.onClick.AddListener(CloseButtonClicked);
		soundButton.onClick.AddListener(SoundButtonClicked);
		musicButton.onClick.AddListener(MusicButtonClicked);
		notificationButton.onClick.AddListener(NotificationButtonClicked);
	}

	private void CloseButtonClicked()
	{
		cGameAudio.Instance.PlaySFX (kAudio.SFX.ButtonClick);
		cSettings.Instance.CloseButtonClicked ();
	}

	private void SoundButtonClicked()
	{
		cGameAudio.Instance.PlaySFX (kAudio.SFX.ButtonClick);
		cSettings.Instance.SoundButtonClicked ();
	}
		
	private void MusicButtonClicked()
	{
		cGameAudio.Instance.PlaySFX (kAudio.SFX.ButtonClick);
		cSettings.Instance.MusicButtonClicked ();
	}

	private void NotificationButtonClicked()
	{
		cGameAudio.Instance.PlaySFX (kAudio.SFX.ButtonClick);
		cSettings.Instance.NotificationButtonClicked ();
	}

	/// <summary>
	/// These change only what is shown; cSettings updates the stored preference before the value
	/// reaches here.
	/// </summary>
	public void ManageSoundButton(bool isOn)
	{
		soundButtonState.ButtonViewState = isOn;
	}
	public void ManageMusicButton(bool isOn)
	{
		musicButtonState.ButtonViewState = isOn;
	}
	public void ManageNotificationButton(bool isOn)
	{
		notificationButtonState.ButtonViewState = isOn;
	}
}
