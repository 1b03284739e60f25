// Stands in for the Android side that the game reaches through AndroidJavaObject: the ad SDK
// (com.yw.csjsdklib.Unity2Android), an ad network with no ad to give; the game's activity
// (com.wonder.utils.MUnityActivity); and UnityPlayer.UnitySendMessage, by which they answer the
// game on its next frame.
using UnityEngine;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static void UnitySendMessage(string gameObject, string method, string message)
        {
            Engine.SendMessage(gameObject, method, message);
        }
    }
}

namespace com.yw.csjsdklib
{
    using com.unity3d.player;

    public class Unity2Android
    {
        /// <summary>
        /// The object that the game keeps for the SDK's answers.
        /// </summary>
        private const string CALLBACK_OBJECT = "GameEntry";

        private static void Log(string msg)
        {
            Debug.Log("[Unity2Android] " + msg);
        }

        public void InitCSJSDK(string appId, string gameInfo)
        {
            Log("InitCSJSDK " + appId + " " + gameInfo);
        }

        public void ShowBanner(string slotId, int width, int height, int margin)
        {
            Log("ShowBanner " + slotId);
        }

        public void hideBanner()
        {
            Log("hideBanner");
        }

        public void ShowRewardVideoAd(string slotId)
        {
            Log("ShowRewardVideoAd " + slotId);
            UnityPlayer.UnitySendMessage(CALLBACK_OBJECT, "AdLoadFailCallBack", "no ad for " + slotId);
        }

        public void ShowFullScrrenVideoAd(string slotId)
        {
            Log("ShowFullScrrenVideoAd " + slotId);
            UnityPlayer.UnitySendMessage(CALLBACK_OBJECT, "AdLoadFailCallBack", "no ad for " + slotId);
        }
    }
}

namespace com.wonder.utils
{
    using com.unity3d.player;

    public class MUnityActivity
    {
        /// <summary>
        /// The user allows it: "YES" goes to that method of that object.
        /// </summary>
        public void RequestPermission(string objectName, string method)
        {
            UnityPlayer.UnitySendMessage(objectName, method, "YES");
        }

        public void InitUMSDK(string appKey)
        {
            Debug.Log("[MUnityActivity] InitUMSDK " + appKey);
        }
    }
}
