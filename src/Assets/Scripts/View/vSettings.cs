/*
 * Owns the settings dialog object. Open builds it through cViewStack with cSettings.Close as its
 * close callback, animates it in, plays the open sound and sets the three toggle visuals from
 * cMasterPrefs. Close plays the close sound and a short punch, then destroys the object when the
 * punch completes.
 */
using UnityEngine;

public class vSettings
{
	GameObject settingsObject;
	rSettings settingsRefference;

	public void Open()
	{
		settingsObject = cViewStack.Instance.CreateView ("Settings", GameState.GamePlay, cSettings.Instance.Close, ViewScreenType.Dialog);
		settingsRefference = settingsObject.GetComponent<rSettings> ();
		cAnimation.Instance.PlayPunchAnimation(settingsRefference.settingUITransform, 0.15f);
		cGameAudio.Instance.PlaySFX (kAudio.SFX.MenuOpen);
		ManageSoundButton (cMasterPrefs.Instance.IsSoundOn);
		ManageMusicButton (cMasterPrefs.Instance.IsMusicOn);
		ManageNotificationButton (cMasterPrefs.Instance.IsNotificationOn);
	}

	public void Close()
	{
		if(settingsRefference == null )
			return;

		cGameAudio.Instance.PlaySFX (kAudio.SFX.MenuClose);
			
		cAnimation.Instance.PlayPunchAnimation(settingsRefference.settingUITransform, 0.1f, DestoryUIObjects);
	}

	/// <summary>
	/// Destroys the user interface objects.
	/// </summary>
	public void DestoryUIObjects()
	{
		GameObject.Destroy (settingsObject);
		// Clearing the reference makes any later Close return early.
		settingsRefference = null;
	}


	public void ManageSoundButton(bool isOn)
	{
		settingsRefference.ManageSoundButton (isOn);
	}
	public void ManageMusicButton(bool isOn)
	{
		settingsRefference.ManageMusicButton (isOn);
	}
	public void ManageNotificationButton(bool isOn)
	{
		settingsRefference.ManageNotificationButton (isOn);
	}
}
