// Stand-in for the Unity engine's UI module (UnityEngine.UI) and its events (UnityEngine.Events).
// The widgets keep their values; a Button's onClick and a Slider's onValueChanged call their
// listeners. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private List<UnityAction> m_listeners = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            m_listeners.Add(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in m_listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        private List<UnityAction<T0>> m_listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call)
        {
            m_listeners.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        /// <summary>
        /// Sizes to the whole texture here, whereas Unity uses the sprite's own rect and pixels per
        /// unit, which differ for atlas sprites.
        /// </summary>
        public void SetNativeSize()
        {
            if (sprite != null && sprite.texture != null && rectTransform != null)
            {
                rectTransform.sizeDelta = new Vector2(sprite.texture.width, sprite.texture.height);
            }
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture2D texture;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        public float minValue;
        public float maxValue = 1f;
        public SliderEvent onValueChanged = new SliderEvent();
        private float m_value;

        public float value
        {
            get { return m_value; }
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (clamped != m_value)
                {
                    m_value = clamped;
                    onValueChanged.Invoke(m_value);
                }
            }
        }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content;
        public bool horizontal = true;
        public bool vertical = true;
    }

    public class Mask : Behaviour
    {
    }
}
