// Stand-in for Unity's GUILayout: a plain layout that stacks controls down from the top-left of the screen, side by side between BeginHorizontal and EndHorizontal, so its controls have rects like GUI's.
namespace UnityEngine
{
    public static class GUILayout
    {
        private const float Spacing = 4f;
        private const float LineHeight = 21f;
        private const float GlyphWidth = 8f;

        private static Vector2 m_Next;
        private static bool m_InRow;
        private static float m_RowHeight;

        internal static void Begin()
        {
            m_Next = Vector2.zero;
            m_InRow = false;
            m_RowHeight = 0f;
        }

        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return GUI.Press(Next(text, options), text);
        }

        public static void BeginHorizontal(params GUILayoutOption[] options)
        {
            m_InRow = true;
            m_RowHeight = 0f;
        }

        public static void EndHorizontal()
        {
            m_InRow = false;
            m_Next = new Vector2(0f, m_Next.y + m_RowHeight + Spacing);
        }

        public static GUILayoutOption Width(float width)
        {
            return new GUILayoutOption(true, width);
        }

        public static GUILayoutOption Height(float height)
        {
            return new GUILayoutOption(false, height);
        }

        private static Rect Next(string text, GUILayoutOption[] options)
        {
            float width = text.Length * GlyphWidth + 2f * GlyphWidth;
            float height = LineHeight;
            foreach (GUILayoutOption option in options)
            {
                if (option.m_IsWidth)
                {
                    width = option.m_Value;
                }
                else
                {
                    height = option.m_Value;
                }
            }
            Rect rect = new Rect(m_Next.x, m_Next.y, width, height);
            if (m_InRow)
            {
                m_Next.x += width + Spacing;
                m_RowHeight = Mathf.Max(m_RowHeight, height);
            }
            else
            {
                m_Next.y += height + Spacing;
            }
            return rect;
        }
    }

    public sealed class GUILayoutOption
    {
        internal readonly bool m_IsWidth;
        internal readonly float m_Value;

        internal GUILayoutOption(bool isWidth, float value)
        {
            m_IsWidth = isWidth;
            m_Value = value;
        }
    }
}
