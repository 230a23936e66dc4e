// Stand-in for UnityEngine.UI.Slider: a value clamped to 0..1; onValueChanged fires only when it changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// The range is fixed at 0..1, with no minValue, maxValue or wholeNumbers as Unity has.
    /// </summary>
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        public RectTransform fillRect;
        [SerializeField] float m_Value = 0f;
        [NonSerialized] SliderEvent m_OnValueChanged;

        public SliderEvent onValueChanged
        {
            get
            {
                if (m_OnValueChanged == null)
                    m_OnValueChanged = new SliderEvent();
                return m_OnValueChanged;
            }
            set { m_OnValueChanged = value; }
        }

        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        void Set(float input)
        {
            float v = input < 0f ? 0f : (input > 1f ? 1f : input);
            if (v == m_Value)
                return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }
}
