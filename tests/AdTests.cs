/*
 * Checks the ad and permission flow by reading the game's console log. Each test drives the game
 * inside Play.Log, then counts or matches the bridge lines written during that call. Launch should
 * start both SDKs and grant permission. A banner shown twice needs two hides before it closes, and
 * reward videos rotate through their slot ids with one result per call. A NO to the permission is
 * followed by a renewed request, and a restart shows a full-screen video before a fresh match
 * begins.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using com.unity3d.player;
using UnityEngine;
using Xunit;

public class AdTests
{
    /// <summary>
    /// Regex.Escape is needed because the searched texts contain square brackets, which a pattern
    /// would otherwise read as a character class.
    /// </summary>
    private static int Count(string log, string text) => Regex.Matches(log, Regex.Escape(text)).Count;

    [Fact]
    public void LaunchStartsTheAdSdkAndAsksForPermission()
    {
        string log = Play.Log(() =>
        {
            Play.Launch();
            // One frame is stepped so the permission answer, which arrives after the launch call,
            // is already in the log.
            Play.Frames(1);
        });

        Assert.Contains("[MUnityActivity] InitUMSDK " + SDKConst.UMENG_APP_KEY, log);
        Assert.Contains("[Unity2Android] InitCSJSDK " + SDKConst.CSJ_APP_ID, log);
        Assert.Contains("[PermissionCallBack]YES", log);
    }

    [Fact]
    public void BannerOpensOnTheFirstShowAndClosesOnTheLastHide()
    {
        Play.Launch();
        IADCtrler ads = Main.GetInstance().adCtrl;
        int shown = 0;

        string log = Play.Log(() =>
        {
            // Both calls run the shown callback, but only the first should reach the Android
            // bridge.
            ads.ShowAd(ADType.Banner, "", null, () => shown++);
            ads.ShowAd(ADType.Banner, "", null, () => shown++);
            ads.HideAd(ADType.Banner, "");
        });
        Assert.Equal(2, shown);
        Assert.Equal(1, Count(log, "[Unity2Android] ShowBanner"));
        // One hide after two shows must leave the banner open.
        Assert.Equal(0, Count(log, "[Unity2Android] hideBanner"));

        log = Play.Log(() => ads.HideAd(ADType.Banner, ""));
        Assert.Equal(1, Count(log, "[Unity2Android] hideBanner"));
    }

    [Fact]
    public void RewardVideosTakeTheSlotsInTurnAndEachGetsOneResult()
    {
        Play.Launch();
        IADCtrler ads = Main.GetInstance().adCtrl;
        // Two slots and a reset index make the order predictable: the third call wraps back to r1.
        CSJCtrler.SLOT_IDS_OF_REWARD_VIDEO_AD = new[] { "r1", "r2" };
        CSJCtrler.INDEX_REWARD_VIDEO_ADS = 0;
        List<ADResult> results = new List<ADResult>();

        string log = Play.Log(() =>
        {
            for (int i = 0; i < 3; i++)
            {
                ads.ShowAd(ADType.Video, "", results.Add, null);
                // No result arrives inside ShowAd; it comes within the next two frames.
                Assert.Equal(i, results.Count);
                Play.Frames(2);
                Assert.Equal(i + 1, results.Count);
            }
        });
        Assert.Equal(new[] { "r1", "r2", "r1" }, Regex.Matches(log, @"\[Unity2Android\] ShowRewardVideoAd (\w+)").Select(m => m.Groups[1].Value));
        Assert.All(results, r => Assert.False(r.isSuccess));
        Assert.All(results, r => Assert.Equal(ADFailReason.Error, r.failReason));

        // A success message sent after all three calls have had their results must not add a
        // fourth.
        UnityPlayer.UnitySendMessage(CSJCtrler.NAME_OF_GO_WITH_ANDRIOD_CB, "AdSuccessCallBack", "late");
        Play.Frames(2);
        Assert.Equal(3, results.Count);
    }

    [Fact]
    public void NoToThePermissionAsksAgain()
    {
        Play.Launch();
        Play.Frames(1);
        CSJAndroidAdCallBackListener listener = GameObject.Find("GameEntry").GetComponent<CSJAndroidAdCallBackListener>();
        List<string> answers = new List<string>();
        listener.onPermission += answers.Add;

        // The Android side's answer arrives as a UnitySendMessage to the GameEntry object.
        UnityPlayer.UnitySendMessage("GameEntry", "PermissionCallBack", "NO");
        Play.Frames(1);
        Assert.Equal(new[] { "NO" }, answers);
        // After the NO, a YES from the renewed request is expected two frames later.
        Play.Frames(2);
        Assert.Equal(new[] { "NO", "YES" }, answers);
    }

    [Fact]
    public void RestartShowsAFullScreenVideoThenANewMatch()
    {
        BaseGameCtrl game = Play.QuietMatch();
        Play.Frames(1);
        // Killing every AI knight ends the match, and the end panel appears a little over a second
        // later.
        game.aiCtrlList.ToList().ForEach(ai => ai.TakeDamage(ai.hp, null));
        Play.Wait(1.1f);

        string log = Play.Log(() => Program.Do("restart"));
        Assert.Contains("[Unity2Android] ShowFullScrrenVideoAd " + SDKConst.CSJ_SLOT_ID_FULL_SCREEN_VIDEO_AD, log);
        Play.Frames(1);
        // Unity's overloaded == makes a destroyed object equal null, so this checks that the old
        // controller was destroyed.
        Assert.True(game == null);
        Play.Wait(1);

        BaseGameCtrl next = Play.Game;
        Assert.Equal(9, next.aiCtrlList.Count);
        Assert.Empty(next.rankList);
        Assert.Contains("end panel down", Program.Show());
        Assert.Contains("Bob", Play.Texts());
        // Exactly one game controller may exist, so the old one must not linger beside the new
        // one.
        Assert.Single(Engine.Objects, go => go.GetComponent<BaseGameCtrl>() != null);
    }
}
