// Stand-in for Unity's Input: keys and the mouse (a touch) that the player or a test sets for the next frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly bool[] buttonsHeld = new bool[3];
        private static readonly bool[] buttonsDown = new bool[3];
        private static readonly bool[] buttonsUp = new bool[3];

        public static Vector3 mousePosition;

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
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
        }

        internal static void Reset()
        {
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
