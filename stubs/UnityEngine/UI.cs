// Stand-in for UnityEngine.UI: graphics (Image, RawImage, Text), selectables (Button, Toggle, InputField) with their events, ScrollRect, ContentSizeFitter and the mesh effect base; nothing is drawn or laid out.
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
                foreach (string line in Regex.Replace(m_Text, "</?(b|i|size|color)(=[^>]*)?>", "").Split('\n'))
                {
                    float width = 0;
                    foreach (char ch in line)
                    {
                        width += ch >= 0x2E80 ? m_FontSize : m_FontSize * 0.5f;
                    }
                    widest = Mathf.Max(widest, width);
                }
                return widest;
            }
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

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        public virtual void OnBeginDrag(PointerEventData eventData) { }

        public virtual void OnDrag(PointerEventData eventData) { }

        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            PreferredSize,
        }

        public FitMode horizontalFit;
        public FitMode verticalFit;
    }

    public class VertexHelper
    {
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
