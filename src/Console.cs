using UnityEngine;

public class Console
{
    /// <summary>
    /// Thin wrappers over Unity's log levels; all arguments arrive as one params array.
    /// </summary>
    public static void Log(params object[] args)
    {
        Debug.Log(args);
    }
    public static void Warn(params object[] args)
    {
        Debug.LogWarning(args);
    }
    public static void Error(params object[] args)
    {
        Debug.LogError(args);
    }
}
