// A stand-in for the Unity engine: time, input and the cursor. The host sets the keys and the mouse.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, A, D, E, F, H, P, S, W, Tab, Escape, Space, LeftShift,
        UpArrow, DownArrow, LeftArrow, RightArrow, Mouse0
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> basili = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> inen = new HashSet<KeyCode>();
        private static Vector2 fare;

        public static bool GetKey(KeyCode key) => basili.Contains(key);
        public static bool GetKeyDown(KeyCode key) => inen.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && inen.Contains(KeyCode.Mouse0);
        public static bool GetButtonDown(string buttonName) => buttonName == "Jump" && inen.Contains(KeyCode.Space);

        /// <summary>
        /// Horizontal and Vertical come back as the raw key values, with no easing, unlike Unity,
        /// which smooths GetAxis toward the keys. An axis name that is not listed gives 0 in this
        /// stub, where Unity throws.
        /// </summary>
        public static float GetAxis(string axisName) => axisName switch
        {
            "Mouse X" => fare.x,
            "Mouse Y" => fare.y,
            _ => GetAxisRaw(axisName),
        };

        public static float GetAxisRaw(string axisName) => axisName switch
        {
            "Horizontal" => Eksen(KeyCode.D, KeyCode.RightArrow) - Eksen(KeyCode.A, KeyCode.LeftArrow),
            "Vertical" => Eksen(KeyCode.W, KeyCode.UpArrow) - Eksen(KeyCode.S, KeyCode.DownArrow),
            _ => 0f,
        };

        private static float Eksen(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1f : 0f;

        /// <summary>The host: a key goes down (held until released).</summary>
        public static void KeyDown(KeyCode key)
        {
            if (basili.Add(key)) inen.Add(key);
        }

        public static void KeyUp(KeyCode key) => basili.Remove(key);

        /// <summary>The host: the mouse moves this frame.</summary>
        public static void MouseMove(float dx, float dy) => fare = new Vector2(dx, dy);

        internal static void KareBitti()
        {
            inen.Clear();
            fare = Vector2.zero;
        }

        internal static void Sifirla()
        {
            basili.Clear();
            KareBitti();
        }
    }

    public static class Time
    {
        internal static double zaman;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float time => (float)zaman;
        public static int frameCount { get; private set; }

        internal static void Ilerle()
        {
            frameCount++;
            deltaTime = Host.FrameTime * timeScale;
            zaman += deltaTime;
        }

        internal static void Sifirla()
        {
            zaman = 0;
            frameCount = 0;
            deltaTime = 0f;
            timeScale = 1f;
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }
}
