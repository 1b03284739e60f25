using System;

/// <summary>
/// An ad network behind one interface. Main holds the one in use (CSJCtrler).
/// </summary>
public interface IADCtrler
{
    /// <summary>
    /// onShow runs as the ad is asked for; onResult gets the outcome of a video.
    /// </summary>
    void ShowAd(ADType type, string id, Action<ADResult> onResult, Action onShow);

    void PreLoadAd(ADType type, string id, Action<ADResult> onResult);

    void HideAd(ADType type, string id);
}
