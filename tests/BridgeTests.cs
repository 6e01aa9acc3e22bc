/*
 * Tests the bridge against the Android SDK classes by capturing what they print while Engine.Run
 * drives frames. The static constructor starts the bridge once and keeps what its first 1.7 s and
 * the 0.2 s after that printed. Each test's constructor then clears prefs, the waiting reward and
 * the icon. Run swaps Console.Out for a writer, makes the calls, runs the frames and returns the
 * text, so a result sent through UnitySendMessage shows only if at least one frame runs. Static
 * state such as the singletons and ProfileGunData's cache carries over from test to test.
 */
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
    /// <summary>
    /// Output of the bridge's first 1.7 s and of the 0.2 s after it; the first ad is expected to
    /// fall between the two.
    /// </summary>
    static readonly string started;
    static readonly string firstAd;
    static readonly int playTimesAtStart;

    // The bridge starts once, as the game's first scene starts it.
    static BridgeTests()
    {
        PlayerPrefs.DeleteAll();
        // 1.7 s is 34 frames of 0.05 s and ends before the ad due at 1.8 s; 0.2 s more is 4
        // frames, which reach 1.9 s.
        started = Run(1.7f, () => { Evledex4Unity bridge = Evledex4Unity.Instance; });
        playTimesAtStart = PlayerPrefs.GetInt("PLAYTIMES");
        firstAd = Run(0.2f);
    }

    // Each test starts with no prefs, no reward waiting and no icon on screen.
    public BridgeTests()
    {
        // The clearing runs before the two frames, so a result still queued from the previous test
        // arrives with no callback set.
        Run(0.1f, () =>
        {
            PlayerPrefs.DeleteAll();
            AdVedioCallBack.Instance.SetCallback(null);
            Evledex4Unity.Instance.HiddenVideoIcon();
        });
    }

    static Evledex4Unity Bridge
    {
        get { return Evledex4Unity.Instance; }
    }

    static AdVedioCallBack Ad
    {
        get { return AdVedioCallBack.Instance; }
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
            // With 0 seconds no frame runs, so only what the calls print at once is captured, and
            // a queued result is not.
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
        Assert.Equal(1, playTimesAtStart);
    }

    [Fact]
    public void FirstAdShowsAfterOnePointEightSeconds()
    {
        Assert.DoesNotContain("showFullAd", started);
        // The first full-screen ad, type 10, is expected between 1.7 s and 1.9 s after the start.
        Assert.Contains("[FruLab] showFullAd 10", firstAd);
    }

    [Fact]
    public void HiddenIconStaysHiddenAfterItsDelay()
    {
        Ad.isCanShow = true;
        string shown = Run(2, () =>
        {
            ShowItemsIcon();
            // The icon is hidden before its 1 s delay ends, so it must not appear when the delay
            // runs out.
            Bridge.HiddenVideoIcon();
        });
        Assert.DoesNotContain("showLargeIcon", shown);
        Assert.False(Ad.isShowing);
    }

    [Fact]
    public void BannerShowsAtItsPositionAndCloses()
    {
        string shown = Run(0, () =>
        {
            Bridge.ShowBanner("top");
            Bridge.CloseBanner();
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
            // Sixty draws, each re-armed with isCanShow and hidden again; exactly the keys 1, 2
            // and 3 must come up.
            for (int i = 0; i < 60; i++)
            {
                Ad.isCanShow = true;
                ShowItemsIcon();
                drawn.Add(Ad.itemKey);
                Bridge.HiddenVideoIcon();
            }
        });
        Assert.Equal(new[] { 1, 2, 3 }, drawn.OrderBy(k => k));
    }

    static void ShowItemsIcon()
    {
        Bridge.ShowVideoIcon(Evledex4Unity.IconType.threeItems);
    }

    [Fact]
    public void FullScreenAdsShow()
    {
        Assert.Contains("[FruLab] showFullAd 5", Run(0, () => Bridge.ShowFullScreenAd("5")));
        Assert.Contains("[FruLab] showFullAd 6", Run(0, () => Bridge.ShowInterValAd("6")));
        Assert.Contains("[FruLab] showFullAd 7", Run(0, () => Ad.ShowDelayFullScreen("7")));
        // DelayShow's ad is expected between 3.9 and 4.1 s: nothing in the 78 frames of 3.9 s,
        // then type 10 within 4 more.
        Assert.DoesNotContain("showFullAd", Run(3.9f, () => Ad.DelayShow()));
        Assert.Contains("[FruLab] showFullAd 10", Run(0.2f));
    }

    [Fact]
    public void NoAdsAndFirstPlayShowNoFullScreenAd()
    {
        // PLAYTIMES 1 is the first play, whose interval ad is skipped; from the second play on,
        // NoAds 1 stops both kinds.
        PlayerPrefs.SetInt("PLAYTIMES", 1);
        Assert.DoesNotContain("showFullAd", Run(0, () => Bridge.ShowInterValAd("6")));
        PlayerPrefs.SetInt("PLAYTIMES", 2);
        PlayerPrefs.SetInt("NoAds", 1);
        Assert.DoesNotContain("showFullAd", Run(0, () => { Bridge.ShowFullScreenAd("5"); Bridge.ShowInterValAd("6"); }));
    }

    [Fact]
    public void CompletedVideoFiresItsReward()
    {
        foreach ((Action reward, string msg) in new (Action, string)[] { (Ad.VideoCallBackGold, "gold,5"), (Ad.VideoCallBackCash, "cash,1500"), (Ad.VideoCallBackSilver, "silver,5") })
        {
            // 0.1 s is two frames, and the first delivers FruLab's "1" result, which fires the
            // callback and opens the message box.
            Run(0.1f, () => { Ad.SetCallback(reward); Bridge.ShowVideoAd("1"); });
            Assert.Equal(msg, MessageBox.INSTANCE.msg);
        }
    }

    [Fact]
    public void VideoRewardFiresOnlyForACompletedVideo()
    {
        int fired = 0;
        Ad.SetCallback(() => fired++);
        Ad.handleResult("0");
        Ad.handleResult("");
        Assert.Equal(0, fired);
    }

    [Fact]
    public void ThreeVideosUnlockTheFreeGun()
    {
        GameObject cash = new GameObject(), gold = new GameObject(), or = new GameObject();
        Label(gold, "CostLabel");
        Label(gold, "BuyLabel");
        gold.AddComponent<UIButtonMessage>();
        // M21_TIMES 1 makes GetFreeGunProcess 1, which picks freeGun01, the gun that the prefs
        // below call Death.
        PlayerPrefs.SetInt("M21_TIMES", 1);
        Assert.Equal(1, Bridge.GetFreeGunProcess());
        Ad.gunName = Ad.freeGun01;
        Bridge.SetFreeGun(cash, gold, or);
        GameObject button = Bridge.NewgoldButtonObj;
        Assert.False(cash.activeSelf || gold.activeSelf || or.activeSelf);
        Assert.True(button.activeSelf);
        Assert.Equal("WATCH 3 VIDEOS", button.transform.FindChild("CostLabel").GetComponent<UILabel>().text);
        // Each click plays video 26, and after click i the label reads i/3; the gun is owned only
        // at i = 3, so after click 2 it reads 2/3 and is not owned.
        for (int i = 1; i <= 3; i++)
        {
            Assert.Contains("[FruLab] showVideo 26", Run(0.1f, () => button.SendMessage("OnClick")));
            Assert.Equal(i + "/3", button.transform.FindChild("BuyLabel").GetComponent<UILabel>().text);
            Assert.Equal(i == 3, ProfileGunData.GetGunData("Death").isOwned);
        }
        // Ownership is saved to prefs, listed at 0 cash and 0 gold, marked in both menu bars and
        // announced with message box type 3.
        Assert.Equal(1, PlayerPrefs.GetInt("Death_OWNED"));
        Assert.Equal(new[] { 0, 0 }, MenuArsenalWeapon.instance.weaponInfos.prices["Death"]);
        Assert.True(Menu.INSTANCE.mBottomBar.bArsenalWeapon.canEquip && Menu.INSTANCE.mBottomBar.bWeaponTypeBar.markedOwned);
        Assert.Equal(3, MessageBox.INSTANCE.type);
        Assert.Equal(2, Bridge.GetFreeGunProcess());
        Assert.Equal(1, Bridge.GetCurGunProcess());
        Bridge.CloseBtn();
        Assert.False(button.activeSelf);
    }

    static void Label(GameObject button, string name)
    {
        GameObject label = new GameObject();
        label.name = name;
        label.AddComponent<UILabel>();
        label.transform.parent = button.transform;
    }

    [Fact]
    public void IconVideosUnlockTheGunAtThree()
    {
        Ad.gunName = Ad.freeGun03;
        Action gunVideo = () => { Ad.SetCallback(Ad.VideoForGetGunCallBackIcon); Bridge.ShowVideoAd("1"); };
        Run(0.1f, gunVideo);
        Run(0.1f, gunVideo);
        // Two completed videos count 2 in Swift_TIMES without owning the gun; the third shows the
        // alert and owns it.
        Assert.Equal(2, PlayerPrefs.GetInt("Swift_TIMES"));
        Assert.False(ProfileGunData.GetGunData("Swift").isOwned);
        Assert.Contains("[FruLab] showAlertDialog Congratulations! You Get Swift now.Enjoy it!!!", Run(0.1f, gunVideo));
        Assert.True(ProfileGunData.GetGunData("Swift").isOwned);
    }

    [Fact]
    public void TouchInsideTheVideoIconPlaysItsVideo()
    {
        // The small icon p30 plays video 30 when a touch lands at (100, 200); FruLab's own tap
        // handler answers only large icons.
        Assert.Contains("[FruLab] showVideoIcon p30", Run(0, () => Bridge.ShowVideoIcon()));
        Assert.Contains("[FruLab] showVideo 30", Run(0.1f, () => Engine.Touch(100, 200)));
        // ShowDelayIcon's icon shows within 2.1 s, and the touch then plays video 31.
        Assert.Contains("[FruLab] showVideoIcon p31", Run(2.1f, () => Ad.ShowDelayIcon("p31")));
        Assert.Contains("[FruLab] showVideo 31", Run(0.1f, () => Engine.Touch(100, 200)));
    }

    [Fact]
    public void OnlyATouchInsideAShownVideoIconPlaysIt()
    {
        // No icon, an icon with no touch, and a touch at (10, 10) outside the icon each play
        // nothing; the trailing space keeps "showVideoIcon" from matching.
        Assert.DoesNotContain("showVideo ", Run(0.2f, () => Engine.Touch(100, 200)));
        Assert.DoesNotContain("showVideo ", Run(0.5f, () => Bridge.ShowVideoIcon()));
        Assert.DoesNotContain("showVideo ", Run(0.2f, () => Engine.Touch(10, 10)));
    }

    [Fact]
    public void TapOnTheItemsIconRewardsTheItem()
    {
        Ad.isCanShow = true;
        // The large icon waits 1 s: nothing in 0.9 s, then it shows as p2900 plus the key at
        // position 29, so key 2 gives p29002 29.
        Assert.DoesNotContain("showLargeIcon", Run(0.9f, ShowItemsIcon));
        Assert.Contains("[FruLab] showLargeIcon p2900" + Ad.itemKey + " 29", Run(0.2f));
        // A tap at (100, 100) inside the large icon makes FruLab play video 29, its position; key
        // 2 then gives bloodbox,1.
        Assert.Contains("[FruLab] showVideo 29", Run(0.2f, () => Engine.Touch(100, 100)));
        Assert.Equal(new[] { "", "grenade,1", "bloodbox,1", "boxcopper,1" }[Ad.itemKey], MessageBox.INSTANCE.msg);
    }

    [Fact]
    public void ItemsIconWaitsTwoMinutesAfterATouchOrAReward()
    {
        Run(120);
        Ad.isCanShow = true;
        Run(1.1f, ShowItemsIcon);
        Assert.Contains("[FruLab] hiddenVideoIcon", Run(0.1f, () => Engine.Touch(5, 5)));
        Assert.False(Ad.isShowing);
        // 119.5 s after the touch the icon is still refused, and 0.5 s later isCanShow is back,
        // about 120 s in all.
        Assert.DoesNotContain("showLargeIcon", Run(119.5f, ShowItemsIcon));
        Assert.False(Ad.isCanShow);
        Run(0.5f);
        Assert.True(Ad.isCanShow);
        // A reward starts the same wait: isCanShow is still false after 119.5 s and true after 0.6
        // s more.
        Ad.VideoCallBackItems();
        Run(119.5f);
        Assert.False(Ad.isCanShow);
        Run(0.6f);
        Assert.True(Ad.isCanShow);
    }

    [Fact]
    public void OnlyAPaidAnswerGrantsThePurchase()
    {
        List<string> granted = new List<string>();
        AdPayCallback.Instance.SetCallback((payid, payStr) => granted.Add(payid + payStr));
        // DriLab answers both charges unpaid, "0,5," and "0,6,gold", so nothing is granted and
        // NoAds stays 0.
        string charged = Run(0.1f, () => { Bridge.Pay(5); Bridge.Pay(6, "gold"); });
        Assert.Contains("[DriLab] doCharge 5", charged);
        Assert.Contains("[DriLab] doCharge 6 gold", charged);
        Assert.Empty(granted);
        Assert.Equal(0, PlayerPrefs.GetInt("NoAds"));
        DriLab.AnswerPaidForTest(true);
        try
        {
            // Two paid answers for the same charge must grant only once: one callback, and NoAds
            // set to 1.
            Run(0.1f, () => { Bridge.Pay(7, "noads"); Bridge.Pay(7, "noads"); });
        }
        finally
        {
            DriLab.AnswerPaidForTest(false);
        }
        Assert.Equal(new[] { "7noads" }, granted);
        Assert.Equal(1, PlayerPrefs.GetInt("NoAds"));
    }

    [Fact]
    public void BonusIsCountedAndDated()
    {
        Bridge.SetBonusCount();
        Bridge.SetBonusCount();
        Assert.Equal(2, Bridge.GetBonusCount());
        // The last bonus time is stored as text, parsed back here, and must be within 5 s of now.
        Assert.InRange((DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("LastBonusDataTime"))).TotalSeconds, 0, 5);
        // RemainSeconds is expected to be the seconds left until the next midnight, give or take 2
        // s.
        Assert.InRange(Bridge.RemainSeconds() - (DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds, -2, 2);
    }

    [Fact]
    public void NextDayComesWithNoBonusOrOnAnotherDay()
    {
        // With no bonus stored, it counts as a new day; after a bonus today it does not, and a
        // stored time one day back makes it one again.
        Assert.True(Bridge.IsNextDay());
        Bridge.SetBonusCount();
        Assert.False(Bridge.IsNextDay());
        PlayerPrefs.SetString("LastBonusDataTime", DateTime.Now.AddDays(-1).ToString());
        Assert.True(Bridge.IsNextDay());
    }

    [Fact]
    public void PurchasesAreRecordedByIndex()
    {
        Bridge.AddCashPurchaseTimes(1);
        Bridge.AddGoldPurchaseTimes(2);
        Bridge.AddPackagePurchaseTimes(3);
        // Each add raises only its own kind and index to 1; the neighbouring index and the other
        // kinds stay 0.
        Assert.Equal(new[] { 1, 0, 1, 0, 1, 0 }, new[] { Bridge.GetCashPurchaseTimes(1), Bridge.GetCashPurchaseTimes(2),
            Bridge.GetGoldPurchaseTimes(2), Bridge.GetGoldPurchaseTimes(1), Bridge.GetPackagePurchaseTimes(3), Bridge.GetPackagePurchaseTimes(1) });
    }

    [Fact]
    public void DialogsAndSharingReachTheAdSdk()
    {
        string shown = Run(0, () =>
        {
            Bridge.Toast("hi");
            Bridge.ShowVideoRewardDlg(101);
            Bridge.ShowVideoTribleRewardDlg(101);
            Bridge.ExitGame();
            Bridge.MoreGame();
            Bridge.FbShare();
            Bridge.ShowLargeIcon("p1", "29", 1, 2, 3, 4);
        });
        // ShowVideoRewardDlg(101) is expected to print Gold: 202 and the tripled dialog Gold: 150;
        // ShowLargeIcon passes its arguments to FruLab unchanged.
        foreach (string line in new[] { "showAlertDialog hi", "double rewards, Gold: 202", "trible rewards, Gold: 150",
            "showExitDialog Are you sure exit game?", "MoreGame moregame", "shareFb", "showLargeIcon p1 29 1 2 3 4" })
            Assert.Contains(line, shown);
    }
}
