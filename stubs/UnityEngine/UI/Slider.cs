// Stand-in for UnityEngine.UI.Slider: a value clamped to minValue..maxValue; onValueChanged fires only when it changes.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        public RectTransform fillRect;
        [SerializeField] float m_MinValue = 0f;
        [SerializeField] float m_MaxValue = 1f;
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

        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                m_MinValue = value;
                Set(m_Value);
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                m_MaxValue = value;
                Set(m_Value);
            }
        }

        public float value
        {
            get { return m_Value; }
            set { Set(value); }
        }

        void Set(float input)
        {
            float v = input < m_MinValue ? m_MinValue : (input > m_MaxValue ? m_MaxValue : input);
            if (v == m_Value)
                return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }
}
