/// <summary>
/// 广告类型
/// </summary>
public enum ADType
{
    Banner,
    /// <summary>
    /// 全屏视频
    /// </summary>
    VideoSkipable,
    /// <summary>
    /// 激励视频
    /// </summary>
    Video
}
