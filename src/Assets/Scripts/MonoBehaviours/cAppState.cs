using System;
using System.Collections;
using ProductManagementSDK;
using UnityEngine;

/// <summary>
/// Controls the state of the app when app is launched and the state of the app in context of app's life cycle, i.e. when paused or resumed etc.
/// </summary>
public class cAppState : Singleton<cAppState> 
{
    /// <summary>
    /// Called when app is first <b>Launched</b>
    /// </summary>
	public void Launched()
	{
        Application.targetFrameRate = 60;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        PMSServerController.SharedInstance().SendEvent(PMSEventName.AppOpen, string.Empty, 0, 0, string.Empty);

        // begin launch sequence
        StartCoroutine(BeginLaunchSequence());

        if(!kGame.kLiveBuild)
        {
            GameObject fpsObj = new GameObject("FPS");
            fpsObj.AddComponent<FPS>();
        } 
    }

    /// <summary>
    /// Coroutine triggered when app is launched
    /// </summary>
    /// <returns></returns>
	private IEnumerator BeginLaunchSequence()
	{
        // wait one frame
        yield return null;

        // open the loading/splash screen
        Singleton<cLoading>.Instance.Open();
	}

    IEnumerator GarbageCollector()
    {
        int count = 0;
        int garbageCollectionTime = 30;

        while (true)
        {
            count++;
            if(count >= garbageCollectionTime)
            {
                GC.Collect();
                count = 0;
            }
            yield return null;
        }
    }

    /// <summary>
    /// Called when app is <b>RESUMED</b>
    /// </summary>
    public void Resumed()
	{   
        Singleton<cGame>.Instance.GameResume();
	}

    /// <summary>
    /// Called when app goes into <b>BACKGROUND</b>
    /// </summary>
    public void Paused()
    {
        PMSServerController.SharedInstance().SendEvent(PMSEventName.logout, string.Empty, 0, 0, string.Empty);

        Singleton<cGame>.Instance.GamePaused();
    }
}
