// Stand-in for the pay SDK's Java class doct.aunt.DriLab; billing is not rebuilt. It answers every charge
// unpaid, "0,<payid>,<payStr>", to its handle object; only a test's own call to AnswerPaidForTest makes it
// answer "1,<payid>,<payStr>".
using com.unity3d.player;
using UnityEngine;

namespace doct.aunt
{
    public static class DriLab
    {
        public static AndroidJavaObject activity;
        public static string handleName;
        static bool paidForTest;

        public static void AnswerPaidForTest(bool paid)
        {
            paidForTest = paid;
        }

        public static void onCreate(AndroidJavaObject activity)
        {
            DriLab.activity = activity;
            Debug.Log("[DriLab] onCreate");
        }

        public static void setHandleName(string name)
        {
            handleName = name;
            Debug.Log("[DriLab] setHandleName " + name);
        }

        public static void doCharge(int payid)
        {
            doCharge(payid, "");
        }

        public static void doCharge(int payid, string payStr)
        {
            Debug.Log("[DriLab] doCharge " + payid + " " + payStr);
            UnityPlayer.UnitySendMessage(handleName, "handleResult", (paidForTest ? "1," : "0,") + payid + "," + payStr);
        }
    }
}
