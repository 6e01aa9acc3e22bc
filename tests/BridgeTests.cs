using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using com.unity3d.player;
using doct.aunt;
using UnityEngine;
using Xunit;

// The engine stand-in and the bridge are static, as in the game: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BridgeTests
{
    static readonly string started;
    static readonly string firstAd;
    static readonly int playTimesAtStart;

    // The bridge starts once, as the game's first scene starts it.
    static BridgeTests()
    {
        PlayerPrefs.DeleteAll();
        started = Run(1.7f, () => { Evledex4Unity bridge = Evledex4Unity.Instance; });
        playTimesAtStart = PlayerPrefs.GetInt("PLAYTIMES");
        firstAd = Run(0.2f);
    }

    // Each test starts with no prefs, no reward waiting and no icon on screen.
    public BridgeTests()
    {
        Run(0.1f, () =>
        {
            PlayerPrefs.DeleteAll();
            AdVedioCallBack.Instance.SetCallback(null);
            Evledex4Unity.Instance.HiddenVideoIcon();
        });
    }

    // Runs the game's calls, then frames for the given seconds, and gives back what was printed.
    static string Run(float seconds, Action calls = null)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetOut(printed);
        try
        {
            if (calls != null)
                calls();
            Engine.Run(seconds);
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    [Fact]
    public void BridgeStartsTheSdksWithTheirHandleObjects()
    {
        Assert.Contains("[FruLab] init", started);
        Assert.Contains("[DriLab] onCreate", started);
        Assert.Same(UnityPlayer.currentActivity, FruLab.activity);
        Assert.Same(UnityPlayer.currentActivity, DriLab.activity);
        Assert.Equal("AdVedioCallBack", FruLab.handleName);
        Assert.Equal("PayCallback", DriLab.handleName);
        Assert.Same(AdVedioCallBack.Instance, GameObject.Find("AdVedioCallBack").GetComponent<AdVedioCallBack>());
        Assert.Same(AdPayCallback.Instance, GameObject.Find("PayCallback").GetComponent<AdPayCallback>());
        Assert.Equal(2, playTimesAtStart);
    }

    [Fact]
    public void FirstAdShowsAfterOnePointEightSeconds()
    {
        Assert.DoesNotContain("showFullAd", started);
        Assert.Contains("[FruLab] showFullAd 10", firstAd);
    }

    [Fact]
    public void HiddenIconStaysHiddenAfterItsDelay()
    {
        AdVedioCallBack.Instance.isCanShow = true;
        string shown = Run(2, () =>
        {
            Evledex4Unity.Instance.ShowVideoIcon(Evledex4Unity.IconType.threeItems);
            Evledex4Unity.Instance.HiddenVideoIcon();
        });
        Assert.DoesNotContain("showLargeIcon", shown);
        Assert.False(AdVedioCallBack.Instance.isShowing);
    }

    [Fact]
    public void BannerShowsAtItsPositionAndCloses()
    {
        string shown = Run(0, () =>
        {
            Evledex4Unity.Instance.ShowBanner("top");
            Evledex4Unity.Instance.CloseBanner();
        });
        Assert.Contains("[FruLab] showBanner top", shown);
        Assert.Contains("[FruLab] closeBanner", shown);
    }

    [Fact]
    public void EveryItemComesUpOverRepeatedDraws()
    {
        HashSet<int> drawn = new HashSet<int>();
        Run(0, () =>
        {
            for (int i = 0; i < 60; i++)
            {
                AdVedioCallBack.Instance.isCanShow = true;
                Evledex4Unity.Instance.ShowVideoIcon(Evledex4Unity.IconType.threeItems);
                drawn.Add(AdVedioCallBack.Instance.itemKey);
                Evledex4Unity.Instance.HiddenVideoIcon();
            }
        });
        Assert.Equal(new[] { 1, 2, 3 }, drawn.OrderBy(k => k));
    }
}
