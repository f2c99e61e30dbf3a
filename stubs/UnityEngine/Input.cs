// Stand-in for Unity's Input: keys and the mouse (a touch) that the player or a test sets for the next frame; Touch(x, y) is one tap: the button goes down in the next frame and up in the one after.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly bool[] buttonsHeld = new bool[3];
        private static readonly bool[] buttonsDown = new bool[3];
        private static readonly bool[] buttonsUp = new bool[3];
        private static bool touchRelease;

        public static Vector3 mousePosition;

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        // A tap at a screen point (origin bottom-left, like mousePosition).
        public static void Touch(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0f);
            SetMouseButton(0, true);
            touchRelease = true;
        }

        public static void SetMouseButton(int button, bool held)
        {
            if (held != buttonsHeld[button])
            {
                buttonsDown[button] = held;
                buttonsUp[button] = !held;
            }
            buttonsHeld[button] = held;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return buttonsHeld[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return buttonsDown[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return buttonsUp[button];
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            for (int i = 0; i < buttonsDown.Length; i++)
            {
                buttonsDown[i] = false;
                buttonsUp[i] = false;
            }
            if (touchRelease && buttonsHeld[0])
            {
                SetMouseButton(0, false);
            }
            touchRelease = false;
        }

        internal static void Reset()
        {
            touchRelease = false;
            EndFrame();
            for (int i = 0; i < buttonsHeld.Length; i++)
            {
                buttonsHeld[i] = false;
            }
            mousePosition = Vector3.zero;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        S = 115,
        T = 116
    }
}
