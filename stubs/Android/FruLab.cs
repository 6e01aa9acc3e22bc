// Stand-in for the ad SDK's Java class doct.aunt.FruLab; the ad service is not rebuilt. Each call prints what
// the SDK would show. It keeps the handle object's name and the icon on screen; a video plays to its end and
// is reported to the handle object, and a tap on the large icon plays the video that its position names.
using com.unity3d.player;
using UnityEngine;

namespace doct.aunt
{
    public static class FruLab
    {
        public static AndroidJavaObject activity;
        public static string handleName;
        static string iconName;
        static string iconPosition;
        static bool iconIsLarge;
        static int iconX, iconY, iconW, iconH;

        static FruLab()
        {
            Engine.Tapped += OnTap;
        }

        static void Show(params object[] what)
        {
            Debug.Log("[FruLab] " + string.Join(" ", what));
        }

        public static void init(AndroidJavaObject activity)
        {
            FruLab.activity = activity;
            Show("init");
        }

        public static void setHandleName(AndroidJavaObject activity, string name)
        {
            handleName = name;
            Show("setHandleName", name);
        }

        public static void showBanner(AndroidJavaObject activity, string position)
        {
            Show("showBanner", position);
        }

        public static void closeBanner(AndroidJavaObject activity)
        {
            Show("closeBanner");
        }

        public static void showFullAd(AndroidJavaObject activity, string type)
        {
            Show("showFullAd", type);
        }

        public static void showVideo(AndroidJavaObject activity, string type)
        {
            Show("showVideo", type, "played to its end");
            UnityPlayer.UnitySendMessage(handleName, "handleResult", "1");
        }

        public static void MoreGame(AndroidJavaObject activity, string type)
        {
            Show("MoreGame", type);
        }

        public static void showExitDialog(AndroidJavaObject activity, string message)
        {
            Show("showExitDialog", message);
        }

        public static void showAlertDialog(string message)
        {
            Show("showAlertDialog", message);
        }

        public static void shareFb(AndroidJavaObject activity)
        {
            Show("shareFb");
        }

        public static void showVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
        {
            SetIcon(imgName, position, x, y, w, h, false);
            Show("showVideoIcon", imgName, position, x, y, w, h, animation ? "animated" : "still");
        }

        public static void showLargeIcon(string imgName, string position, int x, int y, int w, int h)
        {
            SetIcon(imgName, position, x, y, w, h, true);
            Show("showLargeIcon", imgName, position, x, y, w, h);
        }

        public static void hiddenVideoIcon()
        {
            iconName = null;
            Show("hiddenVideoIcon");
        }

        public static bool checkVideoIconClick(float x, float y)
        {
            return iconName != null && !iconIsLarge && Inside(x, y);
        }

        static void SetIcon(string imgName, string position, int x, int y, int w, int h, bool large)
        {
            iconName = imgName;
            iconPosition = position;
            iconIsLarge = large;
            iconX = x;
            iconY = y;
            iconW = w;
            iconH = h;
        }

        static bool Inside(float x, float y)
        {
            return x >= iconX && x <= iconX + iconW && y >= iconY && y <= iconY + iconH;
        }

        static void OnTap(float x, float y)
        {
            if (iconName != null && iconIsLarge && Inside(x, y))
                showVideo(activity, iconPosition);
        }
    }
}
