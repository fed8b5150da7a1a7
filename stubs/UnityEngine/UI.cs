// Stand-in for the Unity engine: UnityEngine.UI components; they hold their values and raise their events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class UIBehaviour : MonoBehaviour { }

    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        Material m_Material;
        public RectTransform rectTransform => transform as RectTransform;
        /// <summary>
        /// Unity's getter returns the default material when none is set; this stub creates and
        /// keeps a new Material.
        /// </summary>
        public Material material { get => m_Material ??= new Material(); set => m_Material = value; }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
    }

    public class RawImage : MaskableGraphic { }

    public class Selectable : UIBehaviour
    {
        // What has the focus (Unity's EventSystem selection); cleared on reset.
        static Selectable selected;
        static Selectable() { Host.OnReset += () => selected = null; }

        Image m_Image;
        // The default UI controls draw with an Image on their own object; one is added if the object has none.
        public Image image
        {
            // Unity's image getter returns the target graphic as an Image and never adds a
            // component.
            get => m_Image ??= GetComponent<Image>() ?? gameObject.AddComponent<Image>();
            set => m_Image = value;
        }

        public virtual void Select() => selected = this;
        protected bool IsSelected => selected == this;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        bool m_IsOn;
        ToggleGroup m_Group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public ToggleGroup group
        {
            get => m_Group;
            set { m_Group?.toggles.Remove(this); m_Group = value; m_Group?.toggles.Add(this); }
        }

        // As Unity: in an active group that forbids switching off, the last toggle on stays on; turning one on
        // turns the others of the group off.
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (m_Group != null && m_Group.isActiveAndEnabled && isActiveAndEnabled
                    && (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff)))
                {
                    m_IsOn = true;
                    foreach (var t in m_Group.toggles.ToArray()) if (t != this) t.isOn = false;
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;
        internal readonly List<Toggle> toggles = new List<Toggle>();
        internal bool AnyTogglesOn() => toggles.Exists(t => t.isOn);
    }

    public class Slider : Selectable
    {
        float m_Min, m_Max = 1f, m_Value;
        public bool wholeNumbers;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float minValue { get => m_Min; set { m_Min = value; Set(m_Value); } }
        public float maxValue { get => m_Max; set { m_Max = value; Set(m_Value); } }
        public float value { get => m_Value; set => Set(value); }

        void Set(float v)
        {
            v = Math.Clamp(v, Math.Min(m_Min, m_Max), Math.Max(m_Min, m_Max));
            if (wholeNumbers) v = MathF.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        string m_Text = "";
        public UnityEvent<string> onValueChanged = new UnityEvent<string>();
        public UnityEvent<string> onValueChange => onValueChanged;
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();

        public string text
        {
            get => m_Text;
            set
            {
                value ??= "";
                if (m_Text == value) return;
                m_Text = value;
                onValueChanged.Invoke(value);
            }
        }

        public bool isFocused => IsSelected && isActiveAndEnabled;
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        int m_Value;
        public List<OptionData> options = new List<OptionData>();

        public int value
        {
            get => m_Value;
            // Unity also invokes onValueChanged on a change; this stub has no such event and only
            // clamps and stores the value.
            set { if (options.Count > 0) m_Value = Math.Clamp(value, 0, options.Count - 1); }
        }

        public void ClearOptions() { options.Clear(); m_Value = 0; }
    }

    public class ScrollRect : UIBehaviour
    {
        public float verticalNormalizedPosition;
    }

    public class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }
}
