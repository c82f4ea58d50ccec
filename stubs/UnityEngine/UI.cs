// Stand-in for Unity's UI (UnityEngine.UI): the widgets keep the values the game sets and read
// them back; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        private readonly CanvasRenderer renderer = new CanvasRenderer();
        public Color color = Color.white;

        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public CanvasRenderer canvasRenderer { get { return renderer; } }

        /// <summary>Nothing is drawn, so the fade ends at once.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { renderer.SetAlpha(alpha); }
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class Slider : Behaviour
    {
        private float current;
        public float minValue;
        public float maxValue = 1f;

        /// <summary>Clamped to the slider's range, as Unity's slider does.</summary>
        public float value { get { return current; } set { current = Mathf.Clamp(value, minValue, maxValue); } }
    }

    public class Button : Behaviour { }
}

namespace UnityEngine
{
    public class CanvasRenderer
    {
        private float alpha = 1f;

        public void SetAlpha(float value) { alpha = value; }
    }
}
