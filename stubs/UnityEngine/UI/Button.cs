// Stand-in for UnityEngine.UI.Button: its onClick event (the host invokes it for a tap).
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [NonSerialized] ButtonClickedEvent m_OnClick;

        public ButtonClickedEvent onClick
        {
            get
            {
                if (m_OnClick == null)
                    m_OnClick = new ButtonClickedEvent();
                return m_OnClick;
            }
            set { m_OnClick = value; }
        }
    }
}
