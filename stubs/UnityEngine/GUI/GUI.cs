// Stand-in for Unity's immediate-mode GUI: what scripts draw in OnGUI is kept as this frame's list of drawn items (nothing is shown), and a button answers true in the frame of a touch inside its rect.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        private static readonly List<string> m_Drawn = new List<string>();
        private static int m_DrawnFrame = -1;

        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color color = Color.white;
        public static int depth;

        // What OnGUI drew this frame, in screen coordinates (origin top-left, y down): "Button (x, y, w, h) text".
        public static IList<string> drawn
        {
            get
            {
                if (m_DrawnFrame != Time.frameCount)
                {
                    m_Drawn.Clear();
                }
                return m_Drawn.AsReadOnly();
            }
        }

        // Unity starts every script's OnGUI with its own matrix and layout.
        internal static void Begin()
        {
            matrix = Matrix4x4.identity;
            GUILayout.Begin();
        }

        public static bool Button(Rect position, string text)
        {
            return Press(position, text);
        }

        public static bool Button(Rect position, string text, GUIStyle style)
        {
            return Press(position, text);
        }

        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            return Press(position, content.text);
        }

        public static bool Button(Rect position, Texture image, GUIStyle style)
        {
            return Press(position, image == null ? string.Empty : image.name);
        }

        public static void Label(Rect position, string text)
        {
            Draw("Label", position, text);
        }

        public static void Label(Rect position, string text, GUIStyle style)
        {
            Draw("Label", position, text);
        }

        public static void DrawTexture(Rect position, Texture image)
        {
            Draw("Texture", position, image == null ? string.Empty : image.name);
        }

        internal static bool Press(Rect position, string text)
        {
            Draw("Button", position, text);
            if (!Input.GetMouseButtonDown(0))
            {
                return false;
            }
            Vector3 touch = matrix.inverse.MultiplyPoint(new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0f));
            return position.Contains(touch);
        }

        private static void Draw(string kind, Rect position, string text)
        {
            if (m_DrawnFrame != Time.frameCount)
            {
                m_DrawnFrame = Time.frameCount;
                m_Drawn.Clear();
            }
            Vector3 min = matrix.MultiplyPoint(new Vector3(position.x, position.y, 0f));
            Vector3 max = matrix.MultiplyPoint(new Vector3(position.x + position.width, position.y + position.height, 0f));
            m_Drawn.Add(string.Format("{0} ({1:0.#}, {2:0.#}, {3:0.#}, {4:0.#}) {5}", kind, min.x, min.y, max.x - min.x, max.y - min.y, text));
        }
    }
}
