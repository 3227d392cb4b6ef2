// Stand-in for UnityEngine.UI: graphics keep their state (text, colour, sprite); selectables take clicks and raise their events.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset { public int left, right, top, bottom; }
}

namespace UnityEngine.UI
{
    // What a layout group asks of its children.
    public interface ILayoutElement { float preferredWidth { get; } float preferredHeight { get; } }
    public interface ILayoutIgnorer { bool ignoreLayout { get; } }

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => (RectTransform)transform;
        public Color tint { get; private set; } = Color.white;
        /// <summary>
        /// The tint takes the full target colour at once, ignoring duration and useAlpha. Unity
        /// fades the canvas renderer's colour over the duration and keeps the alpha when useAlpha
        /// is false.
        /// </summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) => tint = targetColor;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public float alphaHitTestMinimumThreshold { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }

    // Preferred sizes from a plain font metric: half the font size a character, 1.15 times it a line.
    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
        string[] Lines => Regex.Replace(m_Text, "<[^>]*>", "").Split('\n');
        public virtual float preferredWidth => Lines.Max(l => l.Length) * m_FontSize * 0.5f;
        public virtual float preferredHeight => Lines.Length * m_FontSize * 1.15f;
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color disabledColor { get; set; }
        public float colorMultiplier { get; set; }
        public float fadeDuration { get; set; }
    }

    public class Selectable : UIBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
    {
        public enum Transition { None, ColorTint }
        protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }
        [SerializeField] ColorBlock m_Colors = new ColorBlock { normalColor = Color.white, highlightedColor = Color.white, pressedColor = Color.gray, disabledColor = Color.gray, colorMultiplier = 1, fadeDuration = 0.1f };
        [SerializeField] Transition m_Transition = Transition.ColorTint;
        [SerializeField] Graphic m_TargetGraphic;
        [SerializeField] bool m_Interactable = true;
        bool hover;
        public ColorBlock colors { get => m_Colors; set => m_Colors = value; }
        public Transition transition { get => m_Transition; set => m_Transition = value; }
        public Graphic targetGraphic { get => m_TargetGraphic; set => m_TargetGraphic = value; }
        public bool interactable { get => m_Interactable; set { m_Interactable = value; Refresh(true); } }
        void Refresh(bool instant) => DoStateTransition(!m_Interactable ? SelectionState.Disabled : hover ? SelectionState.Highlighted : SelectionState.Normal, instant);
        protected virtual void DoStateTransition(SelectionState state, bool instant)
        {
            if (m_Transition != Transition.ColorTint || m_TargetGraphic == null) return;
            // Pressed falls through to normalColor here, and OnPointerDown and OnPointerUp never
            // enter that state, unlike Unity, which tints with pressedColor while the pointer is
            // held down.
            Color c = state == SelectionState.Disabled ? m_Colors.disabledColor : state == SelectionState.Highlighted ? m_Colors.highlightedColor : m_Colors.normalColor;
            m_TargetGraphic.CrossFadeColor(c * m_Colors.colorMultiplier, instant ? 0 : m_Colors.fadeDuration, true, true);
        }
        protected override void OnEnable() => Refresh(true);
        public virtual void OnPointerEnter(PointerEventData eventData) { hover = true; Refresh(false); }
        public virtual void OnPointerExit(PointerEventData eventData) { hover = false; Refresh(false); }
        public virtual void OnPointerDown(PointerEventData eventData) { }
        public virtual void OnPointerUp(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left && IsActive() && interactable) m_OnClick.Invoke(); }
    }

    // In a group, turning one toggle on turns the others off, and a click does not turn off the one that is on. The group is
    // the code's to set (a property, so no blank group is filled in).
    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        public ToggleGroup group { get; set; }
        public ToggleEvent onValueChanged = new ToggleEvent();
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && group != null) foreach (Toggle t in EngineCore.Live<Toggle>().Where(t => t != this && t.group == group && t.isOn).ToList()) t.isOn = false;
                onValueChanged.Invoke(value);
            }
        }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && interactable && !(m_IsOn && group != null)) isOn = !m_IsOn;
        }
    }

    public class ToggleGroup : UIBehaviour { }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
        bool ranged; // a blank placeholder's range is scene data not written: unknown, not enforced until code sets one
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue { get => m_MinValue; set { m_MinValue = value; ranged = true; this.value = m_Value; } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; ranged = true; this.value = m_Value; } }
        public virtual float value
        {
            get => m_Value;
            set { float v = ranged || !gameObject.placeholder ? Math.Max(m_MinValue, Math.Min(m_MaxValue, value)) : value; if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); }
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] float m_Value;
        public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [SerializeField] Text m_TextComponent;
        [SerializeField] string m_Text = "";
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();
        public Text textComponent { get => m_TextComponent; set => m_TextComponent = value; }
        public Graphic placeholder;
        public Color caretColor { get; set; } = Color.black;
        public int characterLimit { get; set; }
        public virtual string text
        {
            get => m_Text;
            set
            {
                value = value ?? "";
                if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
                if (value == m_Text) return;
                m_Text = value;
                if (m_TextComponent != null) m_TextComponent.text = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class ScrollRect : UIBehaviour, IScrollHandler
    {
        [SerializeField] RectTransform m_Content, m_Viewport;
        [SerializeField] Scrollbar m_HorizontalScrollbar, m_VerticalScrollbar;
        public RectTransform content { get => m_Content; set => m_Content = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
        public Scrollbar horizontalScrollbar { get => m_HorizontalScrollbar; set => m_HorizontalScrollbar = value; }
        public Scrollbar verticalScrollbar { get => m_VerticalScrollbar; set => m_VerticalScrollbar = value; }
        Vector2 position = new Vector2(0, 1);
        /// <summary>
        /// Setting either normalized position here only stores it and passes it to the scrollbar.
        /// The content never moves, whereas Unity moves the content to match.
        /// </summary>
        public float horizontalNormalizedPosition { get => position.x; set { position.x = value; if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.value = value; } }
        public float verticalNormalizedPosition { get => position.y; set { position.y = value; if (m_VerticalScrollbar != null) m_VerticalScrollbar.value = value; } }
        /// <summary>
        /// Each unit of vertical scroll delta shifts the stored position by 0.1, clamped to 0..1.
        /// Unity instead moves the content by scrollDelta times scrollSensitivity in pixels and
        /// honours its movement type.
        /// </summary>
        public virtual void OnScroll(PointerEventData data) => verticalNormalizedPosition = Mathf.Clamp01(position.y + data.scrollDelta.y * 0.1f);
    }

    /// <summary>
    /// Layout groups here only report a preferred height and never position or size their children,
    /// unlike Unity, whose layout groups set their children's rects.
    /// </summary>
    public abstract class LayoutGroup : UIBehaviour
    {
        [SerializeField] protected RectOffset m_Padding = new RectOffset();
        public RectOffset padding { get => m_Padding; set => m_Padding = value; }
        protected IEnumerable<float> ChildHeights => transform.children.Where(c => c.gameObject.activeInHierarchy && !c.GetComponents<ILayoutIgnorer>().Any(i => i.ignoreLayout))
            .Select(c => c.GetComponents<ILayoutElement>().Select(e => e.preferredHeight).DefaultIfEmpty(0).Max());
        public virtual float preferredHeight => m_Padding.top + m_Padding.bottom + ChildHeights.DefaultIfEmpty(0).Max();
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        [SerializeField] protected float m_Spacing;
        public float spacing { get => m_Spacing; set => m_Spacing = value; }
        public bool childForceExpandWidth { get; set; } = true;
    }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        public override float preferredHeight => m_Padding.top + m_Padding.bottom + ChildHeights.Sum() + m_Spacing * Math.Max(0, ChildHeights.Count() - 1);
    }

    /// <summary>
    /// Fit modes are only stored and the rect's sizeDelta is never changed, whereas Unity resizes
    /// the rect to its minimum or preferred size.
    /// </summary>
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        [SerializeField] FitMode m_HorizontalFit, m_VerticalFit;
        public FitMode horizontalFit { get => m_HorizontalFit; set => m_HorizontalFit = value; }
        public FitMode verticalFit { get => m_VerticalFit; set => m_VerticalFit = value; }
    }

    public class LayoutElement : UIBehaviour, ILayoutElement, ILayoutIgnorer
    {
        [SerializeField] bool m_IgnoreLayout;
        [SerializeField] float m_MinWidth = -1, m_PreferredWidth = -1, m_PreferredHeight = -1;
        public bool ignoreLayout { get => m_IgnoreLayout; set => m_IgnoreLayout = value; }
        public float minWidth { get => m_MinWidth; set => m_MinWidth = value; }
        public float preferredWidth { get => m_PreferredWidth; set => m_PreferredWidth = value; }
        public float preferredHeight { get => m_PreferredHeight; set => m_PreferredHeight = value; }
    }

    public class Shadow : UIBehaviour
    {
        [SerializeField] Color m_EffectColor = new Color(0, 0, 0, 0.5f);
        public Color effectColor { get => m_EffectColor; set => m_EffectColor = value; }
    }
    public class Outline : Shadow { }
}
