// Stand-in for Unity's UI (UnityEngine.UI): Text, Image and InputField hold what they show.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }

    public class Image : Behaviour
    {
        private float fill = 1f;

        public Sprite sprite { get; set; }

        /// <summary>
        /// Clamped to 0..1.
        /// </summary>
        public float fillAmount
        {
            get { return fill; }
            set { fill = System.Math.Clamp(value, 0f, 1f); }
        }
    }

    public class InputField : Behaviour
    {
        public string text { get; set; } = "";
    }
}
