// Stand-in for the engine's UI (UnityEngine.UI) plus CanvasGroup and Animator: state and events, no rendering.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1;
        public float alpha { get => m_Alpha; set => m_Alpha = value < 0 ? 0 : value > 1 ? 1 : value; }
    }

    public sealed class Animator : Behaviour
    {
        internal string state; // the last state asked for; nothing is animated
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) => state = stateName;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        static Texture2D s_White;
        [SerializeField] Color m_Color = new Color(1, 1, 1, 1);
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => (RectTransform)transform;
        public virtual Texture mainTexture => White;

        internal static Texture2D White
        {
            get
            {
                if (s_White != null) return s_White;
                var t = new Texture2D(4, 4) { name = "white" };
                var px = new Color[16];
                System.Array.Fill(px, new Color(1, 1, 1, 1));
                t.SetPixels(px);
                t.Apply();
                return s_White = t;
            }
        }
    }

    public class Image : Graphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1;
        Sprite m_OverrideSprite; // runtime only, as in the engine

        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public Sprite overrideSprite { get => m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; set => m_OverrideSprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = value < 0 ? 0 : value > 1 ? 1 : value; }
        public override Texture mainTexture => overrideSprite != null ? overrideSprite.texture : White;
    }

    public class RawImage : Graphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get => m_Texture; set => m_Texture = value; }
        public override Texture mainTexture => m_Texture != null ? m_Texture : White;
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Selectable : MonoBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }

    public class Button : Selectable
    {
        [SerializeField] UnityEvent m_OnClick = new UnityEvent();
        public UnityEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class Toggle : Selectable
    {
        [SerializeField] protected bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public ToggleGroup group
        {
            get => m_Group;
            set
            {
                if (m_Group is not null) m_Group.toggles.Remove(this);
                m_Group = value;
                if (value is null) return;
                value.Register(this);
                if (m_IsOn && isActiveAndEnabled) value.NotifyToggleOn(this);
            }
        }

        // In an active group a toggle turned on turns the others off first; the last one on stays on.
        public virtual bool isOn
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
                    m_Group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        internal override void EngineAwake() { if (m_Group is not null) m_Group.Register(this); }
    }

    public class ToggleGroup : MonoBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff;
        internal readonly List<Toggle> toggles = new();
        public bool allowSwitchOff { get => m_AllowSwitchOff; set => m_AllowSwitchOff = value; }

        internal void Register(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }

        public void NotifyToggleOn(Toggle toggle)
        {
            // This stub does not check that the toggle belongs to the group, unlike Unity, which
            // throws an ArgumentException for a toggle outside it.
            foreach (var t in toggles.ToArray()) if (t != toggle && t != null) t.isOn = false;
        }

        public bool AnyTogglesOn()
        {
            foreach (var t in toggles) if (t != null && t.isOn) return true;
            return false;
        }
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
        }

        [SerializeField] Text m_CaptionText;
        [SerializeField] int m_Value;
        [SerializeField] List<OptionData> m_Options = new();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();

        public List<OptionData> options => m_Options;
        public Text captionText { get => m_CaptionText; set => m_CaptionText = value; }

        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || m_Options.Count == 0) return;
                m_Value = value < 0 ? 0 : value >= m_Options.Count ? m_Options.Count - 1 : value;
                if (m_CaptionText != null) m_CaptionText.text = m_Options[m_Value].text;
                onValueChanged.Invoke(m_Value);
            }
        }

        public void Hide() { } // the option list is never shown here
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] float m_Value;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();

        public float value
        {
            get => m_Value;
            set
            {
                float v = value < m_MinValue ? m_MinValue : value > m_MaxValue ? m_MaxValue : value;
                if (m_WholeNumbers) v = System.MathF.Round(v);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        [SerializeField] RectTransform m_Content;
        public RectTransform content { get => m_Content; set => m_Content = value; }
        /// <summary>
        /// A plain stored value in this stub, where Unity works it out from the content's bounds
        /// and moves the content when it is set.
        /// </summary>
        public float verticalNormalizedPosition { get; set; }
    }

    public class AspectRatioFitter : MonoBehaviour
    {
        /// <summary>
        /// The ratio is only stored in this stub, where Unity's fitter also resizes the
        /// RectTransform to keep it.
        /// </summary>
        [SerializeField] float m_AspectRatio = 1;
        public float aspectRatio { get => m_AspectRatio; set => m_AspectRatio = value; }
    }
}
