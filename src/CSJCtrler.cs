/*
 * Drives the Android ad SDK through a Java bridge object and routes its answers back through a
 * CSJAndroidAdCallBackListener. The constructor wires the listener; then Init creates the bridge,
 * initializes the SDK and asks for permissions. ShowAd and HideAd dispatch by ad type. Banners are
 * reference-counted, so nested show/hide pairs toggle the native banner only at the outer ends.
 * Each video request stores its handler in onVideoResult until OnVideoAdResult delivers one result
 * and clears it.
 */
using System;
using UnityEngine;

public class CSJCtrler : IADCtrler
{
    /// <summary>
    /// 与 android activity交互， 必须
    /// </summary>
    public const string NAME_OF_GO_WITH_ANDRIOD_CB = "GameEntry";
    public const string PACKAGE_NAME = "com.yw.csjsdklib.Unity2Android";
    public static string APP_ID = SDKConst.CSJ_APP_ID;
    public static string GAME_INFO = SDKConst.CSJ_GAME_INFO;
    public static string SLOT_ID_BANNER_AD = SDKConst.CSJ_SLOT_ID_BANNER_AD;
    public static string SLOT_ID_FULL_SCREEN_VIDEO_AD = SDKConst.CSJ_SLOT_ID_FULL_SCREEN_VIDEO_AD;
    public static int INDEX_REWARD_VIDEO_ADS = 0;
    /// <summary>
    /// Round-robin over SLOT_IDS_OF_REWARD_VIDEO_AD: each read returns the current id and advances
    /// the index, wrapping at the end. With two ids, reads give [0], [1], [0]. An empty array
    /// throws here, inside ShowRewardVideoAd's try, which then reports a failed result.
    /// </summary>
    public static string SLOT_ID_REWARD_VIDEO_AD
    {
        get
        {
            if (INDEX_REWARD_VIDEO_ADS == SLOT_IDS_OF_REWARD_VIDEO_AD.Length)
                INDEX_REWARD_VIDEO_ADS = 0;
            return SLOT_IDS_OF_REWARD_VIDEO_AD[INDEX_REWARD_VIDEO_ADS++];
        }
    }
    public static string[] SLOT_IDS_OF_REWARD_VIDEO_AD = SDKConst.CSJ_SLOT_IDS_OF_REWARD_VIDEO_AD;
    private Action<ADResult> onVideoResult;
    private CSJAndroidAdCallBackListener listener;
    private void Log(string msg)
    {
        UnityEngine.Debug.Log(DateTime.Now.ToString() + " [CSJCtrler] - " + msg);
    }
    //构造函数
    public CSJCtrler()
    {
        Log("[Ctor]");
        listener = CallBackListenerBase<CSJAndroidAdCallBackListener>.Create();
        // Both delegates are set before Init, because the permission request made in Init answers
        // through onPermission.
        listener.onResult = OnVideoAdResult;
        listener.onPermission = OnPermission;
        Init();
    }
    #region impl
    /// <summary>
    /// 显示广告
    /// </summary>
    /// <param name="type">广告类型</param>
    /// <param name="onResult">广告返回结果</param>
    /// <param name="onShow">广告显示回调</param>
    public void ShowAd(ADType type, string id, Action<ADResult> onResult, Action onShow)
    {
        // onShow runs before any ad is requested, for every type, including unknown ones and
        // requests that later fail.
        if (onShow != null)
            onShow.Invoke();
        switch (type)
        {
            case ADType.Banner:
                {
                    // Post-increment: only the show that moves the count from 0 to 1 calls the
                    // SDK; later shows just count.
                    if (showBannerCount++ == 0)
                    {
                        ShowBannerAd();
                    }
                    break;
                }
            case ADType.VideoSkipable:
                {
                    // Only one video handler is held. A second video request before the first
                    // answer replaces it, and the first handler is not called.
                    onVideoResult = onResult;
                    ShowFullScrrenVideoAd();
                    break;
                }
            case ADType.Video:
                {
                    onVideoResult = onResult;
                    ShowRewardVideoAd();
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    public void PreLoadAd(ADType type, string id, Action<ADResult> onResult)
    {

    }

    /// <summary>
    /// 隐藏广告
    /// </summary>
    public void HideAd(ADType type, string id)
    {
        if (type == ADType.Banner)
        {
            // Post-decrement: the hide that moves the count from 1 to 0 hides the banner. Show,
            // show, hide, hide gives counts 1, 2, 1, 0 with one native show and one hide. A hide
            // with no show drives the count below zero, so the next show only brings it back to
            // zero without showing.
            if (showBannerCount-- == 1)
            {
                HideBannerAd();
            }
        }
    }
    #endregion
    #region 核心 
    private void Init()
    {
        Log("[Init]");
        // If this throws, _ajc may stay null. The later calls then fail inside their own try
        // blocks and log the error; a video's handler gets a failed result.
        try
        {
            _ajc = new AndroidJavaObject(PACKAGE_NAME);
            _ajc.Call("InitCSJSDK",
                new object[] {
                    /*APP_ID*/CSJCtrler.APP_ID,
                    /*GAME_INFO*/CSJCtrler.GAME_INFO });

            RequestPermission();
        }
        catch (Exception ex)
        {
            Log("[Init][error]");
            Debug.LogError(ex);
        }
    }
    private AndroidJavaObject _ajc;
    private int showBannerCount;
    /// <summary>
    /// 显示横幅广告
    /// </summary>
    private void ShowBannerAd()
    {
        Log("[ShowBannerAd]");
        try
        {
            _ajc.Call("ShowBanner",
                new object[] {
                    /*SLOT_ID_BANNER_AD*/CSJCtrler.SLOT_ID_BANNER_AD,
                    112,
                    -1,
                    30 });
        }
        catch (Exception ex)
        {
            Log("[ShowBannerAd][error]");
            Debug.LogError(ex);
        }
    }
    /// <summary>
    /// 移除横幅广告
    /// </summary>
    private void HideBannerAd()
    {
        Log("[HideBannerAd]");
        try
        {
            _ajc.Call("hideBanner");
        }
        catch (Exception ex)
        {
            Log("[HideBannerAd][error]");
            Debug.LogError(ex);
        }
    }
    /// <summary>
    /// 显示激励广告
    /// </summary>
    private void ShowRewardVideoAd()
    {
        Log("[ShowRewardVideoAd]");
        try
        {
            _ajc.Call("ShowRewardVideoAd",
                new object[]{
                    /*SLOT_ID_REWARD_VIDEO_AD*/CSJCtrler.SLOT_ID_REWARD_VIDEO_AD
                }
            );
        }
        catch (Exception ex)
        {
            Log("[ShowRewardVideoAd][error]");
            Debug.LogError(ex);
            // No answer will come from the SDK, so the handler gets the failure now.
            OnVideoAdResult(new ADResult { isSuccess = false, failReason = ADFailReason.Error });
        }
    }
    /// <summary>
    /// 显示全屏视频
    /// </summary>
    private void ShowFullScrrenVideoAd()
    {
        Log("[ShowFullScrrenVideoAd]");
        try
        {
            _ajc.Call("ShowFullScrrenVideoAd",
                new object[]{
                    /*SLOT_ID_FULL_SCREEN_VIDEO_AD*/CSJCtrler.SLOT_ID_FULL_SCREEN_VIDEO_AD
                }
            );
        }
        catch (Exception ex)
        {
            Log("[ShowFullScrrenVideoAd][error]");
            Debug.LogError(ex);
            // No answer will come from the SDK, so the handler gets the failure now.
            OnVideoAdResult(new ADResult { isSuccess = false, failReason = ADFailReason.Error });
        }
    }
    /// <summary>
    /// 视频播放结果
    /// </summary>
    private void OnVideoAdResult(ADResult rsl)
    {
        Log("[OnVideoAdResult] " + rsl.isSuccess + ", " + rsl.failReason + ", " + (this.onVideoResult == null));
        if (this.onVideoResult != null)
            this.onVideoResult.Invoke(rsl);
        // Cleared after use so a later SDK answer cannot reach a handler that already got its
        // result.
        onVideoResult = null;
        if (!rsl.isSuccess)
        {
            return;
        }
    }
    private void OnPermission(string msg)
    {
        // Any other answer is ignored; "NO" asks again, and keeps asking as long as the answer
        // stays "NO".
        if (msg == "NO")
        {
            RequestPermission();
        }
    }

    /// <summary>
    /// 读取权限
    /// </summary>
    private void RequestPermission()
    {
        // The GameObject name and method name tell the Android side where to send the answer:
        // listener.PermissionCallBack, then onPermission, then OnPermission. Unlike in Init, this
        // call has no try block around it when reached from OnPermission.
        new AndroidJavaObject("com.wonder.utils.MUnityActivity")
            .Call(
                "RequestPermission",
                new object[] {
                    NAME_OF_GO_WITH_ANDRIOD_CB,
                    "PermissionCallBack"
                });
    }
    #endregion
}
