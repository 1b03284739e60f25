/*
 * Talks to a backend over HTTP. It builds query strings for behavior-log and save-op requests from
 * the user id and version. On construction it fetches a launch config, and the matching entry sets
 * ProjectCfg.isShowFullScreen. Posts go through SendToNet, which retries until the response
 * reports code 0. The config fetch is async void, so the constructor returns before the flag is
 * set, and code reading it early sees its default.
 */
using System;
using System.Text;
using UnityEngine;

public class BMSCtrler
{
    private class BmsRsp<T>
    {
        public int code;
        public string msg;
        public T data;
    }
    [Serializable]
    private class BmsLaunchConfigVersion
    {
        public string version;
        public BmsLaunchJO config;
    }
    [Serializable]
    class BmsLaunchJO
    {
        public int isShowFullScreen;
    }

    private const string baseUrl = "https://game.backend.example";
    private const string baseUrl_debug = "https://t3game.backend.example";

    private const string USER_BEHAVIOR_LOG = "/statistics/user_behavior_log";
    private const string SAVE_OP_DATA = "/common/user_op/save_op_data";
    private const string LAUNCH_CONFIG = "/common/config/info";
    private const string platformCode = "android";
    
    private static string app_name = SDKConst.BMS_APP_NAME;
    /// <summary>
    /// 游戏内版本
    /// </summary>
    private const string bmsVersion = "1.0.0";
    private string fullUrl_ubl;
    private string fullUrl_sod;
    private string postHead_sod;
    StringBuilder sb = new StringBuilder();
    public BMSCtrler(string uid, string version)
    {
        // The event parameter is left last and empty so an event name can be appended straight
        // onto this prefix.
        fullUrl_ubl = $"{baseUrl}{USER_BEHAVIOR_LOG}?app_name={app_name}&open_id={uid}&platform_name={platformCode}&event=";
        fullUrl_sod = $"{baseUrl}{SAVE_OP_DATA}";
        // Form-style body prefix; the payload is appended after d_data=.
        postHead_sod = $"app_name={app_name}&version={version}&open_id={uid}&platform_name={platformCode}&d_data=";

        Listen(true);
        sb.Append("[");
        GetLaunchConfig();
    }
    private void Listen(bool isOn)
    {
    }

    private void SendAllCacheingEvent(object arg)
    {
        SendAllCacheingEvent(false);
    }
    private int cacheCount;
    private const int MAX_CACHE_COUNT = 10;
    /// <summary>
    /// 统计请求
    /// </summary>
    async void SendToNet(string url, string data, bool isAsync)
    {
        int tryCount = 1;
        // At most five attempts, since tryCount starts at 1.
        while (tryCount <= 5)
        {
            string rsl = "";
            try
            {
                rsl = await (isAsync ? HTTP.Post(url, data) : HTTP.PostSyncRq(url, data));
            }
            catch (Exception ex)
            {
                Console.Log("[BMSCtrler][SendToNet] error :", tryCount, ex);
            }
            Console.Log("[BMSCtrler][SendToNet] rsl :", tryCount, rsl);
            // Success is a substring match on the raw text, not a parse. After an exception rsl is
            // still empty, so that attempt counts as a failure and the loop retries.
            if (rsl.Contains("\"code\":0"))
            {
                break;
            }
            tryCount++;
        }
    }

    async void GetLaunchConfig()
    {
        var url = $"{baseUrl}{LAUNCH_CONFIG}?app_name={app_name}&version={bmsVersion}";
        Debug.Log($"GetLaunchConfig url:{url}");
        var rsl = await HTTP.Get(url);
        try
        {
            var rslObj = UnityEngine.JsonUtility.FromJson<BmsRsp<BmsLaunchConfigVersion[]>>(rsl);
            // Only the entry whose version equals bmsVersion applies; with none, the flag keeps
            // its current value.
            var info = Array.Find(rslObj.data, v => v.version == bmsVersion);//获取配置
            if (info == null) return;
            Debug.Log("ver.config.isShowFullScreen" + info.config.isShowFullScreen);
            ProjectCfg.isShowFullScreen = info.config.isShowFullScreen == 1;
        }
        catch (Exception ex)
        {
            Console.Log("[BMSCtrler][GetLaunchConfig][error]", ex);
        }
    }
}
