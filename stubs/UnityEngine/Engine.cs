// Stand-in for the Unity host's player loop and touch input, which no registry serves. Engine.Run is the
// host's part: each frame advances the clock, delivers the messages queued by UnityPlayer.UnitySendMessage,
// resumes the coroutines that are due and calls LateUpdate. Engine.Touch puts a tap into the next frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameSeconds = 0.05f;

        class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public double resumeAt;
            public bool done;
        }

        static double time;
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<Action> messages = new List<Action>();
        static Touch? nextTouch;

        // A tap reaches the views the phone shows over the game as well as the game itself.
        public static event Action<float, float> Tapped;

        public static void Run(float seconds)
        {
            for (int frame = (int)Math.Round(seconds / FrameSeconds); frame > 0; frame--)
            {
                time += FrameSeconds;
                Action[] due = messages.ToArray();
                messages.Clear();
                Input.touches = nextTouch.HasValue ? new[] { nextTouch.Value } : new Touch[0];
                nextTouch = null;
                if (Input.touchCount > 0 && Tapped != null)
                    Tapped(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y);
                foreach (Action message in due)
                    message();
                foreach (Routine routine in routines.ToArray())
                    if (!routine.done && routine.resumeAt <= time)
                        Step(routine);
                // Unity also calls Start and Update on each behaviour; this loop calls only
                // LateUpdate, once a frame.
                foreach (MonoBehaviour behaviour in GameObject.ActiveBehaviours())
                    Component.Call(behaviour, "LateUpdate", null);
                Input.touches = new Touch[0];
            }
        }

        public static void Touch(float x, float y)
        {
            nextTouch = new Touch { phase = TouchPhase.Began, position = new Vector2(x, y) };
        }

        internal static void Send(string objectName, string methodName, string message)
        {
            messages.Add(() => GameObject.Find(objectName).SendMessage(methodName, message));
        }

        internal static void Start(MonoBehaviour owner, string name, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, name = name, body = body };
            routines.Add(routine);
            Step(routine);
        }

        internal static void Stop(MonoBehaviour owner, string name)
        {
            foreach (Routine routine in routines.FindAll(r => r.owner == owner && r.name == name))
                routine.done = true;
            routines.RemoveAll(r => r.done);
        }

        static void Step(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routine.done = true;
                routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.resumeAt = time + (wait == null ? 0 : wait.seconds);
        }
    }

    /// <summary>
    /// Unity's Input also reads the mouse, keys and axes; this one holds only the touch that
    /// Engine.Run puts in for one frame.
    /// </summary>
    public static class Input
    {
        internal static Touch[] touches = new Touch[0];

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }
    }

    /// <summary>
    /// Unity's Touch also carries fingerId, deltaPosition and tapCount; this one has only phase and
    /// position.
    /// </summary>
    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }
}
