// Stand-in for UnityEngine's immediate-mode GUI (GUI.Label, GUIStyle, GUIStyleState, TextAnchor): styles keep their values; a label is kept (text only) until the next frame.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
    }

    public class GUIStyle
    {
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        static readonly System.Collections.Generic.List<string> drawn = new System.Collections.Generic.List<string>();
        static int drawnFrame = -1;

        public static void Label(Rect position, string text, GUIStyle style)
        {
            if (drawnFrame != Time.frameCount)
            {
                drawn.Clear();
                drawnFrame = Time.frameCount;
            }
            drawn.Add(text);
        }

        // For the host's `show`: the labels that OnGUI drew in the last frame.
        public static string[] LastFrameLabels()
        {
            return drawnFrame == Time.frameCount ? drawn.ToArray() : new string[0];
        }
    }
}
