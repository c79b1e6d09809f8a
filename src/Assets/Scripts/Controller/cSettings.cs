/*
 * Runs the settings dialog. Open builds a vSettings view and sends the current sound, music and
 * notification flags with the open event. Each toggle handler flips its flag in cMasterPrefs and
 * then shows the new value on the view; music also mutes or unmutes the game audio. Close sends
 * the matching closed event.
 */
using UnityEngine;
using ProductManagementSDK;

public class cSettings : Singleton<cSettings>
{	
	vSettings settingsView;
	public cSettings ()
	{
	}
	public void Open()
	{
		settingsView = new vSettings ();
		settingsView.Open ();

        // The event detail is one string built from the bools' text, such as "Sounds:True
        // Music:False Notifications:True".
        PMSServerController.SharedInstance().SendEvent(PMSEventName.UIOpenSettings, "Sounds:" + cMasterPrefs.Instance.IsSoundOn +
                                                                                    " Music:" + cMasterPrefs.Instance.IsMusicOn +
                                                                                    " Notifications:" + cMasterPrefs.Instance.IsNotificationOn);
    }

	public void Close()
	{
		if (settingsView != null)
        {
            settingsView.Close();
            // Clearing the field makes a second Close return without a second closed event.
            settingsView = null;

            PMSServerController.SharedInstance().SendEvent(PMSEventName.UIClosedSettings, "Sounds:" + cMasterPrefs.Instance.IsSoundOn +
                                                                                           " Music:" + cMasterPrefs.Instance.IsMusicOn +
                                                                                           " Notifications:" + cMasterPrefs.Instance.IsNotificationOn);
        }
	}

	public void CloseButtonClicked()
	{
		Close ();
	}


	/// <summary>
	/// The toggle handlers use settingsView with no null check, so they expect the dialog to be
	/// open. Each flips the stored preference first, then passes the new value to the view.
	/// </summary>
	public void SoundButtonClicked()
	{
		cMasterPrefs.Instance.IsSoundOn = !cMasterPrefs.Instance.IsSoundOn;
		settingsView.ManageSoundButton (cMasterPrefs.Instance.IsSoundOn);
	}

	public void MusicButtonClicked()
	{
		cMasterPrefs.Instance.IsMusicOn = !cMasterPrefs.Instance.IsMusicOn;
		settingsView.ManageMusicButton (cMasterPrefs.Instance.IsMusicOn);
		if (!cMasterPrefs.Instance.IsMusicOn) {
			cGameAudio.Instance.MuteMusic ();
		} else {
			cGameAudio.Instance.UnMuteMusic ();
		}
	}

	public void NotificationButtonClicked()
	{
		cMasterPrefs.Instance.IsNotificationOn = !cMasterPrefs.Instance.IsNotificationOn;
		settingsView.ManageNotificationButton (cMasterPrefs.Instance.IsNotificationOn);
	}
}
