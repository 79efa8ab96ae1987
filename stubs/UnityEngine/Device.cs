// Stand-in for Unity's engine (UnityEngine.dll): the device (Input, Screen, SystemInfo, network reachability,
// Android's Java bridge). A touch screen held with one finger, and a keyboard: the player's steps (player/Steps.cs)
// move them between frames.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum KeyCode
    {
        Tab = 9,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F9 = 290
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3
    }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    // One finger and a keyboard. What the hand does between frames (Finger, Press) is what the next frame sees, as Unity
    // reads the device at a frame's start: the touch's phase (Began, Moved, Ended; then Stationary, or no touch), the
    // mouse button's down and up, a key down for that frame. The mouse follows the finger (Unity's touch-to-mouse).
    public static class Input
    {
        private static Touch s_Touch;
        private static bool s_Down;
        private static int s_Frame = -1;
        private static KeyCode s_Key;
        private static int s_KeyFrame = -1;

        /// <summary>Puts the finger down, moves it or lifts it, at a screen point (pixels from the bottom left).</summary>
        public static void Finger(bool down, Vector2 position)
        {
            s_Touch.phase = down == s_Down ? TouchPhase.Moved : down ? TouchPhase.Began : TouchPhase.Ended;
            s_Touch.position = position;
            s_Down = down;
            s_Frame = Time.frameCount + 1;
        }

        /// <summary>Presses a key for the next frame.</summary>
        public static void Press(KeyCode key)
        {
            s_Key = key;
            s_KeyFrame = Time.frameCount + 1;
        }

        private static bool Now(TouchPhase phase) { return s_Touch.phase == phase && Time.frameCount <= s_Frame; }

        public static Vector3 mousePosition { get { return s_Touch.position; } }

        public static bool GetKey(KeyCode key) { return GetKeyDown(key); }
        public static bool GetKeyDown(KeyCode key) { return key == s_Key && Time.frameCount <= s_KeyFrame; }
        public static bool GetMouseButton(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Now(TouchPhase.Began); }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Now(TouchPhase.Ended); }

        public static int touchCount { get { return s_Down || Now(TouchPhase.Ended) ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentOutOfRangeException("index", "no such touch on the screen");
            Touch t = s_Touch;
            if (!Now(t.phase)) t.phase = TouchPhase.Stationary;
            return t;
        }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class SystemInfo
    {
        // Stable for this machine, as a device's identifier is.
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }

    // No Java VM here: as on a desktop player, every call into Android's classes fails.
    public class AndroidJavaClass : IDisposable
    {
        // The Java classes this device has: a platform library's stand-in registers its static methods here.
        public static readonly Dictionary<string, Func<string, object[], object>> Classes = new Dictionary<string, Func<string, object[], object>>();

        private readonly Func<string, object[], object> m_Class;

        public AndroidJavaClass(string className)
        {
            if (!Classes.TryGetValue(className, out m_Class))
                throw new Exception("JNI: class " + className + " not found on this device");
        }

        public void CallStatic(string methodName, params object[] args) { m_Class(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)m_Class(methodName, args); }

        public void Dispose() { }
    }
}
