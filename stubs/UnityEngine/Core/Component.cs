// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour: enabled, coroutines, Invoke, print.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        [NonSerialized] internal bool born;
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;

        public GameObject gameObject
        {
            get { return owner; }
            internal set { owner = value; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return owner.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return owner.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return owner.GetComponentsInChildren<T>(includeInactive);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            owner.SendMessage(methodName, value, options);
        }

        internal virtual void OnEngineAttach()
        {
        }

        internal virtual void OnEngineDetach()
        {
        }
    }

    public class Behaviour : Component
    {
        [NonSerialized] bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value)
                    return;
                enabledFlag = value;
                if (born && !destroyed && gameObject.activeInHierarchy)
                    Engine.SendLifecycle(this, value ? "OnEnable" : "OnDisable");
            }
        }

        internal bool enabledRaw
        {
            get { return enabledFlag; }
            set { enabledFlag = value; }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledFlag && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();
        [NonSerialized] internal List<Engine.PendingInvoke> invokes = new List<Engine.PendingInvoke>();

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine);
            coroutines.Add(c);
            c.Step();
            return c;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            // An unknown name leaves m null and throws NullReferenceException here, where Unity
            // logs an error and starts nothing.
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Engine.FindMethod(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, new[] { value }));
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routine.done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
                if (c.Runs(routine))
                    c.done = true;
        }

        public void StopCoroutine(string methodName)
        {
            // Matches any coroutine whose iterator came from a method of this name, however it was
            // started; Unity's string overload stops only coroutines that were started by name.
            foreach (Coroutine c in coroutines)
                if (c.methodName == methodName)
                    c.done = true;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in coroutines)
                c.done = true;
            coroutines.Clear();
        }

        public void Invoke(string methodName, float time)
        {
            invokes.Add(new Engine.PendingInvoke { method = methodName, due = Time.time + time, rate = -1f });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            invokes.Add(new Engine.PendingInvoke { method = methodName, due = Time.time + time, rate = repeatRate });
        }

        public void CancelInvoke()
        {
            invokes.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            invokes.RemoveAll(i => i.method == methodName);
        }
    }
}
