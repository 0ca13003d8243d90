// A stand-in for the Unity engine: the UI widgets. They keep their values and fire their events; the host
// checks interactable before a user's click or drag.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Slider : Selectable
    {
        private float deger, alt, ust = 1f;

        public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();
        /// <summary>
        /// Setting wholeNumbers here leaves the current value unrounded until the next write,
        /// whereas Unity's Slider re-applies and rounds the value at once.
        /// </summary>
        public bool wholeNumbers { get; set; }
        public float minValue { get => alt; set { alt = value; this.value = deger; } }
        public float maxValue { get => ust; set { ust = value; this.value = deger; } }

        public float value
        {
            get => deger;
            set
            {
                float yeni = Mathf.Clamp(value, alt, ust);
                if (wholeNumbers) yeni = Mathf.RoundToInt(yeni);
                if (yeni == deger) return;
                deger = yeni;
                onValueChanged.Invoke(yeni);
            }
        }
    }

    public class Toggle : Selectable
    {
        private bool acik;

        public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

        public bool isOn
        {
            get => acik;
            set
            {
                if (acik == value) return;
                acik = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
    }

    public class Image : Graphic
    {
        public float fillAmount { get; set; } = 1f;
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
    }
}
