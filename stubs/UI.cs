// Stand-ins for Unity's UI package (CanvasGroup, Slider, Image) and TextMeshPro's
// TextMeshProUGUI: they keep what they would show, and `show` prints it.
using System;
using System.Globalization;

namespace UnityEngine.UI
{
    public class CanvasGroup : Behaviour
    {
        float alphaValue = 1;
        public float alpha { get => alphaValue; set => alphaValue = Math.Clamp(value, 0, 1); }
        public bool interactable { get; set; } = true;
        internal override string Describe() => "alpha " + alpha.ToString("F2", CultureInfo.InvariantCulture);
    }

    public class Slider : Behaviour
    {
        float current;
        internal float minValue;
        /// <summary>
        /// Setting maxValue leaves a larger value unclamped, unlike Unity's Slider, which clamps
        /// value again when its range changes.
        /// </summary>
        public float maxValue { get; set; } = 1;
        public float value { get => current; set => current = Math.Clamp(value, minValue, maxValue); }
        internal override string Describe() => string.Format(CultureInfo.InvariantCulture, "slider {0:F2} of {1:F2}", value, maxValue);
    }

    public class Image : Behaviour
    {
        public Color color { get; set; } = Color.white;
        public Sprite sprite { get; set; }
        internal override string Describe() => string.Format(CultureInfo.InvariantCulture, "image {0} alpha {1:F2}", sprite?.name ?? "none", color.a);
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text { get; set; }
        internal override string Describe() => "text \"" + text + "\"";
    }
}
