/// <summary>
/// Configuration strings read by the SDK controllers: app keys and names, ad app id, game info and
/// ad slot ids; the reward slots form an array that CSJCtrler cycles through.
/// </summary>
public static class SDKConst
{
    public static string UMENG_APP_KEY = "YOUR_UMENG_APP_KEY";
    public static string BMS_APP_NAME = "YOUR_BMS_APP_NAME";
    public static string CSJ_GAME_INFO = "小兵冲冲冲（安卓）";
    public static string CSJ_APP_ID = "YOUR_CSJ_APP_ID";
    public static string CSJ_SLOT_ID_BANNER_AD = "YOUR_CSJ_BANNER_SLOT_ID";
    public static string CSJ_SLOT_ID_FULL_SCREEN_VIDEO_AD = "YOUR_CSJ_FULL_SCREEN_VIDEO_SLOT_ID";
    public static string[] CSJ_SLOT_IDS_OF_REWARD_VIDEO_AD = { "YOUR_CSJ_REWARD_VIDEO_SLOT_ID" };
}
