// Stand-in for UnityEngine's Input (keys, buttons, axes, mouse, touches), fed by the host each frame.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keys, buttons and touches set by the host take effect only at the next frame start. The
    /// mouse is just the first touch: GetMouseButton answers only for button 0, and mousePosition
    /// keeps its last place after the touches end.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // What the host has set (held now); copied into the frame state at the start of each frame.
        static readonly HashSet<KeyCode> hostKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysPressedSince = new HashSet<KeyCode>();
        static readonly HashSet<string> hostButtons = new HashSet<string>();
        static readonly HashSet<string> buttonsPressedSince = new HashSet<string>();
        static Vector2[] hostTouches = new Vector2[0];

        // What the game sees during the current frame.
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<string> buttons = new HashSet<string>();
        static readonly HashSet<string> buttonsDown = new HashSet<string>();
        static Touch[] touches = new Touch[0];
        static bool mouseHeld;
        static Vector3 mousePos;

        public static void SetKey(KeyCode key, bool held)
        {
            if (held && hostKeys.Add(key))
                keysPressedSince.Add(key);
            else if (!held)
                hostKeys.Remove(key);
        }

        public static void SetButton(string name, bool held)
        {
            if (held && hostButtons.Add(name))
                buttonsPressedSince.Add(name);
            else if (!held)
                hostButtons.Remove(name);
        }

        public static void SetTouches(params Vector2[] points)
        {
            hostTouches = points == null ? new Vector2[0] : (Vector2[])points.Clone();
        }

        internal static void EngineBeginFrame()
        {
            keys.Clear();
            keys.UnionWith(hostKeys);
            keysDown.Clear();
            keysDown.UnionWith(keysPressedSince);
            keysPressedSince.Clear();

            buttons.Clear();
            buttons.UnionWith(hostButtons);
            buttonsDown.Clear();
            buttonsDown.UnionWith(buttonsPressedSince);
            buttonsPressedSince.Clear();

            Touch[] last = touches;
            touches = new Touch[hostTouches.Length];
            for (int i = 0; i < touches.Length; i++)
            {
                TouchPhase phase = TouchPhase.Began;
                if (i < last.Length)
                    phase = last[i].position == hostTouches[i] ? TouchPhase.Stationary : TouchPhase.Moved;
                touches[i] = new Touch { fingerId = i, position = hostTouches[i], phase = phase };
            }
            mouseHeld = touches.Length > 0;
            if (mouseHeld)
                mousePos = new Vector3(touches[0].position.x, touches[0].position.y, 0f);
        }

        internal static void EngineReset()
        {
            hostKeys.Clear();
            keysPressedSince.Clear();
            hostButtons.Clear();
            buttonsPressedSince.Clear();
            hostTouches = new Vector2[0];
            keys.Clear();
            keysDown.Clear();
            buttons.Clear();
            buttonsDown.Clear();
            touches = new Touch[0];
            mouseHeld = false;
            mousePos = Vector3.zero;

            // The platform's other static state starts over with the engine too.
            Screen.EngineReset();
            Application.EngineReset();
            QualitySettings.EngineReset();
            RenderSettings.EngineReset();
            AudioListener.EngineReset();
            Camera.EngineReset();
            Renderer.EngineReset();
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetButton(string buttonName)
        {
            return buttons.Contains(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttonsDown.Contains(buttonName);
        }

        public static float GetAxis(string axisName)
        {
            float value = 0f;
            if (axisName == "Horizontal")
                value += KeyAxis(KeyCode.RightArrow, KeyCode.D) - KeyAxis(KeyCode.LeftArrow, KeyCode.A);
            else if (axisName == "Vertical")
                value += KeyAxis(KeyCode.UpArrow, KeyCode.W) - KeyAxis(KeyCode.DownArrow, KeyCode.S);
            // Gives the raw -1, 0 or 1 at once, without Unity's smoothing, and 0 for an unknown
            // axis name, where Unity throws.
            return Mathf.Clamp(value, -1f, 1f);
        }

        static float KeyAxis(KeyCode a, KeyCode b)
        {
            return keys.Contains(a) || keys.Contains(b) ? 1f : 0f;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseHeld;
        }

        public static Vector3 mousePosition
        {
            get { return mousePos; }
        }

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        public static string[] GetJoystickNames()
        {
            return new string[0];
        }
    }
}
