// Stand-in for Unity's engine (UnityEngine.dll): the device (Input, Screen, SystemInfo, network reachability,
// Android's Java bridge). A device nobody holds: no key, button or touch.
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
        Ended = 3
    }

    public struct Touch
    {
        public Vector2 position { get; }
        public TouchPhase phase { get; }
    }

    // Nobody holds the device: no key, button or touch is ever down and the pointer rests at the origin.
    public static class Input
    {
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static bool GetKey(KeyCode key) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }

        public static int touchCount { get { return 0; } }
        public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index", "no touch on this device"); }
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
