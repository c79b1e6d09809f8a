using UnityEngine;

/// <summary>
/// Base of Singleton&lt;T&gt;: gives the <c>cX.Singleton</c> form of <c>cX.Instance</c>.
/// (C# does not allow a member named Singleton inside the class Singleton&lt;T&gt; itself.)
/// </summary>
public class SingletonBase<T> : MonoBehaviour where T : Singleton<T>
{
    public static T Singleton
    {
        get { return Singleton<T>.Instance; }
    }
}
