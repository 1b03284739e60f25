using UnityEngine;

public class Console
{
    /// <summary>
    /// Thin wrappers over Unity's log levels; each writes its arguments joined by spaces.
    /// </summary>
    public static void Log(params object[] args)
    {
        Debug.Log(string.Join(" ", args));
    }
    public static void Warn(params object[] args)
    {
        Debug.LogWarning(string.Join(" ", args));
    }
    public static void Error(params object[] args)
    {
        Debug.LogError(string.Join(" ", args));
    }
}
