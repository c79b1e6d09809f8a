using UnityEngine;

public enum LogColor
{
    Cyan
}

/// <summary>
/// Debug.Log in colour (rich text)
/// </summary>
public static class PrettyLogger
{
    public static void Log(string message, LogColor color)
    {
        Debug.Log("<color=" + color.ToString().ToLower() + ">" + message + "</color>");
    }
}
