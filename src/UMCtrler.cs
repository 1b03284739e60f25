/*
 * Starts Umeng analytics when constructed, by creating the activity's Java object and calling its
 * InitUMSDK with SDKConst.UMENG_APP_KEY.
 */
using System;
using UnityEngine;

/// <summary>
/// Umeng analytics, started through the game's Android activity.
/// </summary>
public class UMCtrler
{
    private void Log(string msg)
    {
        UnityEngine.Debug.Log(DateTime.Now.ToString() + " [UMCtrler] - " + msg);
    }

    public UMCtrler()
    {
        Log("[Init]");
        // An unknown class or method throws here; it is logged and not rethrown, so construction
        // still completes.
        try
        {
            new AndroidJavaObject("com.wonder.utils.MUnityActivity").Call("InitUMSDK", new object[] { SDKConst.UMENG_APP_KEY });
        }
        catch (Exception ex)
        {
            Log("[Init][error]");
            Debug.LogError(ex);
        }
    }
}
