// Stand-in for Unity's UI components (UnityEngine.UI, not the real engine): Graphic, Text, Image,
// Button, InputField, Dropdown, Toggle, ScrollRect, GraphicRaycaster. Nothing is drawn; they hold
// their values and answer the taps and drags EngineHost sends them.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent onClick = new UnityEvent();
        public void OnPointerClick(PointerEventData eventData) { onClick.Invoke(); }
    }

    /// <summary>Setting text fires nothing; the host ends an edit with onEndEdit.Invoke(text).</summary>
    /// <summary>Takes drags itself (for text selection), so they don't reach a parent ScrollRect.</summary>
    public class InputField : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public string text = string.Empty;
        public UnityEvent<string> onEndEdit = new UnityEvent<string>();
        public Text textComponent;

        public void OnBeginDrag(PointerEventData eventData) { }
        public void OnDrag(PointerEventData eventData) { }
        public void OnEndDrag(PointerEventData eventData) { }
    }

    public class Toggle : MonoBehaviour, IPointerClickHandler
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        bool m_isOn;

        /// <summary>Setting a new value fires onValueChanged.</summary>
        public bool isOn
        {
            get { return m_isOn; }
            set { if (m_isOn == value) return; m_isOn = value; onValueChanged.Invoke(value); }
        }

        public void OnPointerClick(PointerEventData eventData) { isOn = !isOn; }
    }

    public class Dropdown : MonoBehaviour, IPointerClickHandler
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public List<OptionData> options = new List<OptionData>();
        public Text captionText;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        int m_value;

        /// <summary>Ignored with no options; a new value is clamped, shown in captionText and fires
        /// onValueChanged.</summary>
        public int value
        {
            get { return m_value; }
            set
            {
                if (value == m_value || options.Count == 0) return;
                m_value = Math.Clamp(value, 0, options.Count - 1);
                RefreshShownValue();
                onValueChanged.Invoke(m_value);
            }
        }

        public void RefreshShownValue()
        {
            if (captionText != null)
                captionText.text = m_value < options.Count ? options[m_value].text : string.Empty;
        }

        /// <summary>Opens "Dropdown List" (a copy of the template) under the dropdown, or closes it
        /// when open. Its Viewport/Content keeps the inactive template item as child 0, then holds
        /// one item "Item i: text" per option, each with a Toggle that picks it.</summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            Transform open = transform.Find("Dropdown List");
            if (!(open is null)) { Destroy(open.gameObject); return; }
            Transform tmpl = transform.Find("Template");
            if (tmpl is null) { Debug.LogError("Dropdown " + name + " has no Template"); return; }

            GameObject list = Instantiate(tmpl.gameObject);
            list.name = "Dropdown List";
            list.transform.SetParent(transform, false);
            Transform content = list.transform.Find("Viewport/Content");
            GameObject item = content.GetChild(0).gameObject;
            item.SetActive(false);
            list.SetActive(true);
            for (int i = 0; i < options.Count; i++)
            {
                GameObject copy = Instantiate(item);
                copy.name = "Item " + i + ": " + options[i].text;
                copy.transform.SetParent(content, false);
                Transform label = copy.transform.Find("Item Label");
                if (!(label is null) && label.GetComponent<Text>() != null) label.GetComponent<Text>().text = options[i].text;
                Toggle toggle = copy.GetComponent<Toggle>();
                if (toggle is null) toggle = copy.AddComponent<Toggle>();
                toggle.isOn = i == m_value;
                int index = i;
                toggle.onValueChanged.AddListener(on =>
                {
                    if (list == null) return;
                    Destroy(list);
                    value = index;
                });
                copy.SetActive(true);
            }
        }
    }

    /// <summary>Vertical drags add delta.y to content.anchoredPosition.</summary>
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content;

        public void OnBeginDrag(PointerEventData eventData) { }

        public void OnDrag(PointerEventData eventData)
        {
            if (content != null) content.anchoredPosition = content.anchoredPosition + new Vector2(0, eventData.delta.y);
        }

        public void OnEndDrag(PointerEventData eventData) { }
    }

    public class GraphicRaycaster : MonoBehaviour
    {
        public Camera eventCamera { get { return null; } }
    }
}
