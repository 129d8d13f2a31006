// Stand-in for the Unity engine's UI (UnityEngine.UI): text, images and buttons as plain data, with
// an onClick that the host wires as a scene's buttons are.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
        public Font font;
        public int fontSize = 14;
        public float lineSpacing = 1;
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        /// <summary>The stand-in lays nothing out, so there is no size to set.</summary>
        public void SetNativeSize() { }
    }

    public class RawImage : Behaviour
    {
        public Texture2D texture;
    }

    public class Button : Behaviour
    {
        public Action onClick;

        /// <summary>A press reaches onClick only while the button is enabled and its object active.</summary>
        public bool Press()
        {
            if (!isActiveAndEnabled) return false;
            try { onClick?.Invoke(); }
            catch (Exception e) { Engine.Report(e, this, "onClick"); }
            return true;
        }
    }
}
