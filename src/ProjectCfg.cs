public class ProjectCfg
{
    /// <summary>
    /// 是否全屏
    /// </summary>
    public static bool isShowFullScreen = false;
}
