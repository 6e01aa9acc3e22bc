// Stand-in for the Java class com.unity3d.player.UnityPlayer of Unity's Android player: the current activity,
// and UnitySendMessage, which delivers a message to a named GameObject on the next frame, as on a phone.
using UnityEngine;

namespace com.unity3d.player
{
    public static class UnityPlayer
    {
        public static readonly AndroidJavaObject currentActivity = new AndroidJavaObject();

        public static void UnitySendMessage(string objectName, string methodName, string message)
        {
            Engine.Send(objectName, methodName, message);
        }
    }
}
