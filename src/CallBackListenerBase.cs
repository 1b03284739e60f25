using System;
using UnityEngine;

/// <summary>
/// Base of the objects that the Android side calls back by name. Create() makes the GameObject
/// named GAME_OBJECT_NAME, carrying a T and kept across scene loads.
/// </summary>
public abstract class CallBackListenerBase<T> : MonoBehaviour where T : CallBackListenerBase<T>
{
    public abstract string GAME_OBJECT_NAME { get; }

    public static T Create()
    {
        GameObject go = new GameObject(typeof(T).Name);
        T listener = go.AddComponent<T>();
        go.name = listener.GAME_OBJECT_NAME;
        DontDestroyOnLoad(go);
        return listener;
    }

    protected void Log(string msg)
    {
        UnityEngine.Debug.Log(DateTime.Now.ToString() + " [" + GetType().Name + "] - " + msg);
    }
}
