// Stand-in for the Unity engine's UI (UnityEngine.UI): the widgets hold their state and draw
// nothing.
using UnityEngine;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }

    /// <summary>
    /// A scroll view's state: its content, velocity and horizontal position 0 to 1.
    /// </summary>
    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public Vector2 velocity;
        public float horizontalNormalizedPosition;
    }
}
