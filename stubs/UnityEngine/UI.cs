// Stand-in for the Unity engine (UnityEngine.UI): Graphic, Image, Text, Selectable, Button, Toggle, ScrollRect.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public RectTransform rectTransform => transform as RectTransform;
        public Color color { get; set; } = Color.white;

        internal override void CopyFrom(Component source, Func<Object, Object> remap)
        {
            base.CopyFrom(source, remap);
            color = ((Graphic)source).color;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;

        public void SetNativeSize()
        {
            if (sprite != null)
            {
                rectTransform.sizeDelta = sprite.bounds.size * 100;
            }
        }

        internal override void CopyFrom(Component source, Func<Object, Object> remap)
        {
            base.CopyFrom(source, remap);
            Image s = (Image)source;
            sprite = s.sprite;
            fillAmount = s.fillAmount;
        }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";

        internal override void CopyFrom(Component source, Func<Object, Object> remap)
        {
            base.CopyFrom(source, remap);
            text = ((Text)source).text;
        }
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;

        internal override void CopyFrom(Component source, Func<Object, Object> remap)
        {
            base.CopyFrom(source, remap);
            interactable = ((Selectable)source).interactable;
        }
    }

    // A clone gets a fresh, empty onClick.
    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    // Setting isOn to a new value invokes onValueChanged; a clone gets a fresh, empty one.
    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        private bool _isOn;

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn != value)
                {
                    _isOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }

        internal override void CopyFrom(Component source, Func<Object, Object> remap)
        {
            base.CopyFrom(source, remap);
            _isOn = ((Toggle)source)._isOn;
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content { get; set; }
        public RectTransform viewport { get; set; }
        private Vector2 stored;

        // y from the content's offset over the scrollable range; a stored value without content or viewport.
        public Vector2 normalizedPosition
        {
            get
            {
                if (content == null || viewport == null)
                {
                    return stored;
                }
                float range = content.sizeDelta.y - viewport.sizeDelta.y;
                // The x value is always 0 here and the setter ignores value.x, whereas Unity's
                // normalizedPosition carries both the horizontal and the vertical scroll
                // positions.
                return new Vector2(0, range > 0 ? Mathf.Clamp01(-content.anchoredPosition.y / range) : 0);
            }
            set
            {
                if (content == null || viewport == null)
                {
                    stored = value;
                    return;
                }
                float range = Mathf.Max(content.sizeDelta.y - viewport.sizeDelta.y, 0);
                content.anchoredPosition = new Vector2(content.anchoredPosition.x, -value.y * range);
            }
        }

        internal override void CopyFrom(Component source, Func<Object, Object> remap)
        {
            base.CopyFrom(source, remap);
            ScrollRect s = (ScrollRect)source;
            content = (RectTransform)remap(s.content);
            viewport = (RectTransform)remap(s.viewport);
            stored = s.stored;
        }
    }
}
