// Stand-in for Unity's small engine types (vectors, Debug, PlayerPrefs, Random, WaitForSeconds), which no
// registry serves: PlayerPrefs are kept in memory, Debug.Log writes to standard output.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one
        {
            get { return new Vector3(1, 1, 1); }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return prefs.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            prefs[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return prefs.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            prefs[key] = value;
        }

        public static void Save()
        {
            // Kept in memory: there is no disk to write to.
        }

        public static void DeleteAll()
        {
            prefs.Clear();
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // As in Unity, the int form leaves max out.
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    /// <summary>
    /// Unity waits in scaled game time; here Engine.Run checks the wait against its own clock,
    /// which moves 0.05 s a frame.
    /// </summary>
    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
