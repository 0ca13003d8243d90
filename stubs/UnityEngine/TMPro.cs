// A stand-in for the Unity engine: the TextMeshPro texts and dropdown.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        private int secili;

        public List<OptionData> options { get; } = new List<OptionData>();
        public UnityEvent<int> onValueChanged { get; } = new UnityEvent<int>();

        public int value
        {
            get => secili;
            set
            {
                int yeni = System.Math.Clamp(value, 0, System.Math.Max(0, options.Count - 1));
                if (yeni == secili) return;
                secili = yeni;
                onValueChanged.Invoke(yeni);
            }
        }
    }
}
