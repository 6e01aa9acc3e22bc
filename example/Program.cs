// The start: does the host's part that Unity does on a phone (starts the bridge, runs frames, passes taps and
// clicks on), takes each of the bridge's jobs once and prints what comes back.
using System;
using UnityEngine;

// Two seconds run 40 frames of 0.05 s, so the first full-screen ad, due 1.8 s after the bridge
// starts, prints within this step.
Step("Start the bridge, as the first scene does; the first ad comes 1.8 s later", () => { Evledex4Unity start = Evledex4Unity.Instance; }, 2);
Evledex4Unity bridge = Evledex4Unity.Instance;
AdVedioCallBack ad = AdVedioCallBack.Instance;

// The start counts the first play, so PLAYTIMES is 1 here and only the full-screen ad shows.
Step("Full-screen ad, and an interval ad that the first play skips", () => { bridge.ShowFullScreenAd("5"); bridge.ShowInterValAd("6"); });
// The video plays to its end, and its result reaches AdVedioCallBack on the next frame, where the
// gold callback fires.
Step("Rewarded video for gold", () => { ad.SetCallback(ad.VideoCallBackGold); bridge.ShowVideoAd("1"); });

// The arsenal screen's buttons for a gun.
GameObject panel = new GameObject();
panel.name = "ArsenalPanel";
GameObject cash = Child(panel, "CashButton");
GameObject gold = Child(panel, "GoldButton");
Child(gold, "CostLabel").AddComponent<UILabel>();
Child(gold, "BuyLabel").AddComponent<UILabel>();
gold.AddComponent<UIButtonMessage>();
GameObject or = Child(panel, "OrLabel");
Step("Offer a free gun", () =>
{
    // An index from GetFreeGunProcess picks the gun: 1 to 3 give freeGun01 to freeGun03, and 0
    // gives the empty name.
    ad.gunName = new[] { "", ad.freeGun01, ad.freeGun02, ad.freeGun03 }[bridge.GetFreeGunProcess()];
    bridge.SetFreeGun(cash, gold, or);
}, 0, () => "cash, gold and or shown: " + cash.activeSelf + ", " + gold.activeSelf + ", " + or.activeSelf);
// Each click plays one video, and the 0.1 s lets its result arrive; the third unlocks the gun and
// moves the index on.
for (int i = 0; i < 3; i++)
    Step("Click WATCH 3 VIDEOS", () => bridge.NewgoldButtonObj.SendMessage("OnClick"), 0.1f,
        () => "label " + ad.gunTimesLabel.text + ", " + ad.gunName + "_TIMES = " + PlayerPrefs.GetInt(ad.gunName + "_TIMES")
            + ", " + ad.gunName + "_OWNED = " + PlayerPrefs.GetInt(ad.gunName + "_OWNED") + ", next free gun: " + bridge.GetFreeGunProcess());

// The touch lands in the next frame, inside the icon at (100, 200), and 0.2 s gives the video's
// result time to arrive.
Step("Video icon, tapped inside", () => { ad.SetCallback(ad.VideoCallBackCash); bridge.ShowVideoIcon(); Engine.Touch(100, 200); }, 0.2f);
Step("Hide the video icon", () => bridge.HiddenVideoIcon());
Step("Three-items icon, shown 1 s later", () => bridge.ShowVideoIcon(Evledex4Unity.IconType.threeItems), 1.1f);
// FruLab plays the video named by the large icon's position when a tap falls inside that icon.
Step("Tap the large icon", () => Engine.Touch(100, 100), 0.2f);
// DriLab answers unpaid, so the callback prints nothing and NoAds stays 0.
Step("Pay; the pay SDK answers unpaid", () =>
{
    AdPayCallback.Instance.SetCallback((payid, payStr) => Debug.Log("granted " + payid + " " + payStr));
    bridge.Pay(1, "noads");
}, 0.1f, () => "NoAds = " + PlayerPrefs.GetInt("NoAds"));
Step("Daily bonus", () => bridge.SetBonusCount(), 0,
    () => "BonusCount = " + bridge.GetBonusCount() + ", next day: " + bridge.IsNextDay() + ", seconds left today: " + bridge.RemainSeconds());
Step("Record a purchase", () => bridge.AddGoldPurchaseTimes(2), 0, () => "GoldPurchaseTimes2 = " + bridge.GetGoldPurchaseTimes(2));
Step("Toast, reward dialog, exit dialog, more games and share", () =>
{
    bridge.Toast("Welcome back!");
    bridge.ShowVideoRewardDlg(100);
    bridge.ExitGame();
    bridge.MoreGame();
    bridge.FbShare();
});

// Prints the step, makes the game's calls, runs frames for the given seconds, then prints what it asks.
void Step(string title, Action calls, float seconds = 0.1f, Func<string> after = null)
{
    Console.WriteLine();
    Console.WriteLine("== " + title);
    // The calls run before the frames, so anything they queue through UnitySendMessage is
    // delivered within this step.
    calls();
    Engine.Run(seconds);
    if (after != null)
        Console.WriteLine(after());
}

GameObject Child(GameObject parent, string name)
{
    GameObject child = new GameObject();
    child.name = name;
    child.transform.parent = parent.transform;
    return child;
}
