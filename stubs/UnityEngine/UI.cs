// Stand-in for UnityEngine.UI: graphics (Image, RawImage, Text), selectables (Button, Toggle, InputField) with their events, ScrollRect, ContentSizeFitter, VertexHelper and the mesh effect base; nothing is drawn, the layout is a simple measure of text.
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = value; } }
    }

    public class RawImage : MaskableGraphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Font m_Font;
        [SerializeField] int m_FontSize = 14;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }

        public Font font { get { return m_Font; } set { m_Font = value; } }

        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }

        // No text layout here: a full-width (CJK) character is fontSize wide and any other half
        // that, rich-text tags take no room, and the widest line counts.
        public virtual float preferredWidth
        {
            get
            {
                float widest = 0;
                foreach (string line in Lines())
                {
                    widest = Mathf.Max(widest, LineWidth(line));
                }
                return widest;
            }
        }

        // Each line is fontSize high and wraps at the rect's width: a line up to twice as wide as
        // the rect takes two.
        public virtual float preferredHeight
        {
            get
            {
                RectTransform rt = transform as RectTransform;
                float wrap = rt == null ? 0 : rt.rect.width;
                float lines = 0;
                foreach (string line in Lines())
                {
                    lines += wrap > 0 ? Mathf.Max(1, (float)System.Math.Ceiling(LineWidth(line) / wrap)) : 1;
                }
                return lines * m_FontSize;
            }
        }

        string[] Lines() { return Regex.Replace(m_Text, "</?(b|i|size|color)(=[^>]*)?>", "").Split('\n'); }

        float LineWidth(string line)
        {
            float width = 0;
            foreach (char ch in line)
            {
                width += ch >= 0x2E80 ? m_FontSize : m_FontSize * 0.5f;
            }
            return width;
        }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

        // Active, enabled and interactable: what a click needs.
        protected bool IsPressable() { return interactable && enabled && gameObject.activeInHierarchy; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsPressable())
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        // onValueChanged is raised only when the value changes.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn != value)
                {
                    m_IsOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsPressable())
            {
                isOn = !isOn;
            }
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField] string m_Text = "";

        // Raised by the host with the text when editing ends.
        public SubmitEvent onEndEdit = new SubmitEvent();

        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    // The content hangs from the top left corner of this rect, the view, as scroll content is set
    // up (the stand-in has no pivots): at vertical position 1 its top edge is at the view's top
    // (anchoredPosition.y 0) and at 0 its bottom edge at the view's bottom; at horizontal position
    // 0 its left edge is at the view's left (anchoredPosition.x 0) and at 1 its right edge at the
    // view's right. onValueChanged is raised in LateUpdate when the content has moved.
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        Vector2 m_PrevPosition;

        public float horizontalNormalizedPosition { get { return GetNormalizedPosition(0); } set { SetNormalizedPosition(value, 0); } }

        public float verticalNormalizedPosition { get { return GetNormalizedPosition(1); } set { SetNormalizedPosition(value, 1); } }

        // How far the view's lower (left) edge lies above the content's, over the part of the
        // content that does not fit; when it all fits, 1 if that edge lies above it, else 0.
        float GetNormalizedPosition(int axis)
        {
            float hidden = HiddenLength(axis);
            float above = axis == 0 ? -content.anchoredPosition.x : hidden - content.anchoredPosition.y;
            if (hidden <= 0)
            {
                return above > 0 ? 1 : 0;
            }
            return above / hidden;
        }

        void SetNormalizedPosition(float value, int axis)
        {
            float hidden = HiddenLength(axis);
            Vector2 position = content.anchoredPosition;
            if (axis == 0)
            {
                position.x = -value * hidden;
            }
            else
            {
                position.y = (1 - value) * hidden;
            }
            content.anchoredPosition = position;
        }

        float HiddenLength(int axis)
        {
            Vector2 hidden = content.rect.size - ((RectTransform)transform).rect.size;
            return axis == 0 ? hidden.x : hidden.y;
        }

        protected virtual void LateUpdate()
        {
            if (content != null && content.anchoredPosition != m_PrevPosition)
            {
                m_PrevPosition = content.anchoredPosition;
                onValueChanged.Invoke(new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition));
            }
        }

        public virtual void OnBeginDrag(PointerEventData eventData) { }

        public virtual void OnDrag(PointerEventData eventData) { }

        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    // The layout pass at the end of the frame: a fitted axis of the rect takes the preferred size
    // of the object's Text (0 without one), the width first, as the text wraps at it.
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            PreferredSize,
        }

        public FitMode horizontalFit;
        public FitMode verticalFit;

        protected virtual void LateUpdate()
        {
            RectTransform rt = (RectTransform)transform;
            Text text = GetComponent<Text>();
            if (horizontalFit == FitMode.PreferredSize)
            {
                rt.sizeDelta = new Vector2(text == null ? 0 : text.preferredWidth, rt.sizeDelta.y);
            }
            if (verticalFit == FitMode.PreferredSize)
            {
                rt.sizeDelta = new Vector2(rt.sizeDelta.x, text == null ? 0 : text.preferredHeight);
            }
        }
    }

    // A mesh as a triangle stream (three vertices a triangle), as a Graphic hands it to its mesh
    // effects.
    public class VertexHelper
    {
        readonly List<UIVertex> m_Vertices = new List<UIVertex>();

        public void Clear() { m_Vertices.Clear(); }

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(m_Vertices);
        }

        public void AddUIVertexTriangleStream(List<UIVertex> verts) { m_Vertices.AddRange(verts); }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
