using System;
using System.IO;
using com.unity3d.player;
using doct.aunt;
using UnityEngine;
using Xunit;

// The engine stand-in and the bridge are static, as in the game: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BridgeTests
{
    static readonly string started;
    static readonly int playTimesAtStart;

    // The bridge starts once, as the game's first scene starts it.
    static BridgeTests()
    {
        PlayerPrefs.DeleteAll();
        started = Run(1.7f, () => { Evledex4Unity bridge = Evledex4Unity.Instance; });
        playTimesAtStart = PlayerPrefs.GetInt("PLAYTIMES");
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
}
