// Stand-in for Unity's GUIStyle, GUIStyleState, GUIContent, Font, TextAnchor and TextClipping: they hold what scripts set; nothing is drawn.
namespace UnityEngine
{
    public class GUIStyle
    {
        public static GUIStyle none = new GUIStyle();

        public Font font;
        public int fontSize;
        public TextAnchor alignment;
        public TextClipping clipping;
        public GUIStyleState normal = new GUIStyleState();
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    public class GUIContent
    {
        public static GUIContent none = new GUIContent();

        public string text = string.Empty;
    }

    public class Font : Object
    {
    }

    public enum TextAnchor
    {
        UpperLeft = 0,
        MiddleCenter = 4
    }

    public enum TextClipping
    {
        Overflow = 0,
        Clip = 1
    }
}
