// Stand-in for UnityEngine.Events (UnityAction, UnityEvent, UnityEvent<T0>): runtime listeners only, called in order on Invoke.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> m_Calls;

        public void AddListener(UnityAction call)
        {
            if (m_Calls == null)
                m_Calls = new List<UnityAction>();
            m_Calls.Add(call);
        }

        /// <summary>
        /// Calls only AddListener listeners; Unity's UnityEvent.Invoke also calls persistent
        /// listeners set in the Inspector, which this stub lacks.
        /// </summary>
        public void Invoke()
        {
            if (m_Calls == null)
                return;
            foreach (UnityAction call in m_Calls.ToArray())
                call();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] List<UnityAction<T0>> m_Calls;

        public void AddListener(UnityAction<T0> call)
        {
            if (m_Calls == null)
                m_Calls = new List<UnityAction<T0>>();
            m_Calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            if (m_Calls == null)
                return;
            foreach (UnityAction<T0> call in m_Calls.ToArray())
                call(arg0);
        }
    }
}
