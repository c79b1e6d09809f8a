using UnityEngine;

/// <summary>
/// One instance of T, created on first use on a new GameObject "(singleton) T".
/// The object belongs to the scene (no DontDestroyOnLoad): a scene load destroys it with the scene,
/// and the next use creates a fresh instance for the new scene.
/// </summary>
public class Singleton<T> : SingletonBase<T> where T : Singleton<T>
{
    private static T _instance;

    public static T Instance
    {
        get
        {
            // Unity's == : an instance that has been destroyed compares equal to null and is never handed out
            if (_instance == null)
            {
                GameObject singletonObject = new GameObject("(singleton) " + typeof(T).Name);
                _instance = singletonObject.AddComponent<T>();
                _instance.Initialize();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Called once, right after the instance is created
    /// </summary>
    public virtual void Initialize()
    {
    }
}
