/*
 * Receives string callbacks from the Android ad side, by method name, on the GameObject named by
 * GAME_OBJECT_NAME, and turns them into ADResult values for onResult. A load failure becomes an
 * Error result and each of the three play-success callbacks becomes a success. Splash and feed
 * callbacks are only logged. Permission answers pass the raw string to onPermission.
 */
using System;
using UnityEngine;

public class CSJAndroidAdCallBackListener : CallBackListenerBase<CSJAndroidAdCallBackListener>
{
    public Action onShow;
    public Action<ADResult> onResult;
    /// <summary>
    /// 读取权限返回
    /// </summary>
    public Action<string> onPermission;

    /// <summary>
    /// Must match the GameObject name the Android side targets; CSJCtrler passes the same constant
    /// when it requests permissions.
    /// </summary>
    public override string GAME_OBJECT_NAME => CSJCtrler.NAME_OF_GO_WITH_ANDRIOD_CB;

    #region core 

    private void OnAdFail(ADFailReason failReason)
    {
        Log("[OnAdFail] " + failReason);
        if (this.onResult != null)
        {
            // errorCode is left at 0; with no subscriber the result is dropped.
            this.onResult.Invoke(new ADResult
            {
                isSuccess = false,
                failReason = failReason
            });
        }
    }

    private void OnAdSuccess()
    {
        Log("[OnAdSuccess]");
        if (this.onResult != null)
        {
            this.onResult.Invoke(new ADResult
            {
                isSuccess = true
            });
        }
    }

    #endregion
    #region callback 

    /// <summary>
    /// 播放成功
    /// </summary>
    public void AdSuccessCallBack(string arg)
    {
        Log("[AdSuccessCallBack]" + arg);
        OnAdSuccess();
    }

    /// <summary>
    /// 没有广告，获取广告失败
    /// </summary>
    public void AdLoadFailCallBack(string arg)
    {
        Log("[AdLoadFailCallBack]" + arg);
        // Every load failure maps to Error; the argument is only logged.
        OnAdFail(ADFailReason.Error);
    }

    /// <summary>
    /// 全屏
    /// </summary>
    public void AdPullFullScreenAdSuccess(string arg)
    {
        Log("[AdPullFullScreenAdSuccess]" + arg);
        OnAdSuccess();
    }

    /// <summary>
    /// 激励视频播放成功
    /// </summary>
    public void PullRewardAdSuccess(string arg)
    {
        Log("[PullRewardAdSuccess]" + arg);
        OnAdSuccess();
    }

    /// <summary>
    /// 开屏广告，展示成功
    /// </summary>
    public void SplashAdShow(string arg)
    {
        Log("[SplashAdShow]" + arg);
    }

    /// <summary>
    /// 开屏广告，关闭
    /// </summary>
    public void SplashAdClose(string arg)
    {
        Log("[SplashAdClose]" + arg);
    }

    /// <summary>
    /// Feed广告展示成功
    /// </summary>
    public void InfoAdShow(string arg)
    {
        Log("[InfoAdShow]" + arg);
    }

    /// <summary>
    /// 读取权限信息返回
    /// </summary>
    public void PermissionCallBack(string arg)
    {
        Log("[PermissionCallBack]" + arg);
        // The raw answer is forwarded unparsed; CSJCtrler compares it with "NO".
        if (onPermission != null) onPermission.Invoke(arg);
    }

    #endregion
}
