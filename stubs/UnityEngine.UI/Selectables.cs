// Stand-in for uGUI's Selectable, Button, Toggle and Slider: interactable state, values with their change events
// and onClick (listeners are called by Invoke); the slider moves its handle and fill anchors as the engine does.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Selectable : UIBehaviour
    {
        Graphic m_TargetGraphic;
        public bool interactable { get; set; } = true;

        // Defaults to the Graphic on the same object, as the editor sets it when the component is added.
        public Graphic targetGraphic
        {
            get => m_TargetGraphic ??= GetComponent<Graphic>();
            set => m_TargetGraphic = value;
        }
        public Image image => targetGraphic as Image;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn;

        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        float m_MinValue, m_MaxValue = 1f, m_Value;
        bool m_WholeNumbers;
        RectTransform m_HandleRect, m_FillRect;

        public float minValue { get => m_MinValue; set { m_MinValue = value; Set(m_Value); } }
        public float maxValue { get => m_MaxValue; set { m_MaxValue = value; Set(m_Value); } }
        public bool wholeNumbers { get => m_WholeNumbers; set { m_WholeNumbers = value; Set(m_Value); } }
        public RectTransform handleRect { get => m_HandleRect; set { m_HandleRect = value; UpdateVisuals(); } }
        public RectTransform fillRect { get => m_FillRect; set { m_FillRect = value; UpdateVisuals(); } }

        public virtual float value { get => wholeNumbers ? Mathf.Round(m_Value) : m_Value; set => Set(value); }
        public float normalizedValue => Mathf.Approximately(minValue, maxValue) ? 0f : Mathf.InverseLerp(minValue, maxValue, value);

        // Clamped to [minValue, maxValue] (rounded with wholeNumbers); listeners hear only real changes.
        protected virtual void Set(float input, bool sendCallback = true)
        {
            float v = Mathf.Clamp(input, minValue, maxValue);
            if (wholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            UpdateVisuals();
            if (sendCallback) onValueChanged.Invoke(v);
        }

        // Left to right: the fill spans 0..value and the handle sits at value.
        void UpdateVisuals()
        {
            float n = normalizedValue;
            if (m_FillRect != null) { m_FillRect.anchorMin = new Vector2(0f, m_FillRect.anchorMin.y); m_FillRect.anchorMax = new Vector2(n, m_FillRect.anchorMax.y); }
            if (m_HandleRect != null) { m_HandleRect.anchorMin = new Vector2(n, m_HandleRect.anchorMin.y); m_HandleRect.anchorMax = new Vector2(n, m_HandleRect.anchorMax.y); }
        }
    }
}
