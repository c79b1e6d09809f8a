/*
 * Entry component: Awake destroys every scene object whose name starts with "(singleton)" before
 * Start runs the launch, and app pause and resume are passed on to cAppState.
 */
using UnityEngine;

/// <summary>
/// The main entry point of the code
/// </summary>
public class eAppState : MonoBehaviour 
{
    private void Awake()
	{
        PreLaunched();
    }

    private void Start()
    {
        Singleton<cAppState>.Instance.Launched();
    }

    public void PreLaunched()
    {
        GameObject[] allGameObjects = GameObject.FindObjectsOfType<GameObject>();

        for (int i = 0; i < allGameObjects.Length; i++)
        {
            if (allGameObjects[i].name.StartsWith("(singleton)"))
            {
                GameObject.Destroy(allGameObjects[i]);
            }
        }    
    }

    private void OnApplicationPause(bool paused)
    {
        // Unity passes true when the app goes to the background.
        if (paused)
        {
            Singleton<cAppState>.Instance.Paused();
        }
        else
        {
            Singleton<cAppState>.Instance.Resumed();
        }
    }
}
