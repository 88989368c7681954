// Stand-in for Unity's immediate-mode GUI (GUI, GUIContent, GUIStyle, GUISkin: styles are kept, nothing is
// drawn, no button is ever pressed) and for WWW (no network: every request is done at once with an error).
using System;

namespace UnityEngine
{
    public class GUIContent
    {
        public GUIContent()
        {
        }

        public string text { get; set; } = "";
    }

    public class GUIStyleState
    {
        public Texture2D background { get; set; }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle button { get; set; } = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();

        public static bool Button(Rect position, GUIContent content)
        {
            return false;
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        public WWW(string url)
        {
            this.url = url;
        }

        public string url { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get { return "Cannot resolve destination host"; } }
        public string text { get { return ""; } }
        public override bool keepWaiting { get { return false; } }

        public void Dispose()
        {
        }
    }
}
