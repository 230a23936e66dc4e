// Stand-in for UnityEngine.GameObject: name, tag, layer, active flag, components by type, Find, SendMessage.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfFlag = true;
        [NonSerialized] internal bool dontDestroy;
        [NonSerialized] internal bool isPrefab;
        [NonSerialized] Transform cachedTransform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            bool rect = Array.IndexOf(types, typeof(RectTransform)) >= 0;
            cachedTransform = rect ? new RectTransform() : new Transform();
            cachedTransform.gameObject = this;
            components.Add(cachedTransform);
            Engine.objects.Add(this);
            Engine.Attach(cachedTransform);
            foreach (Type t in types)
                if (t != typeof(RectTransform) && t != typeof(Transform))
                    AddComponent(t);
        }

        public Transform transform
        {
            get { return cachedTransform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        internal void SetTransform(Transform t)
        {
            cachedTransform = t;
        }

        public bool activeSelf
        {
            get { return activeSelfFlag; }
        }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = cachedTransform; t != null; t = t.parentTransform)
                    if (!t.gameObject.activeSelfFlag)
                        return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfFlag || destroyed)
                return;
            bool before = activeInHierarchy;
            activeSelfFlag = value;
            Engine.ActivationChanged(this, before);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (cachedTransform is RectTransform)
                    return cachedTransform;
                RectTransform rt = new RectTransform();
                rt.gameObject = this;
                rt.TakeOver(cachedTransform);
                components[0] = rt;
                cachedTransform = rt;
                return rt;
            }
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            Engine.Attach(c);
            Engine.Born(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    return t;
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed)
                    return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in components)
                if (c is T t && !c.destroyed)
                    list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(cachedTransform, list, includeInactive);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !t.gameObject.activeInHierarchy && !t.root.gameObject.isPrefab)
                return;
            foreach (Component c in t.gameObject.components)
                if (c is T x && !c.destroyed)
                    list.Add(x);
            foreach (Transform child in t.children)
                Collect(child, list, includeInactive);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed)
                    continue;
                MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
                if (m == null)
                    continue;
                received = true;
                Engine.Call(c, m, m.GetParameters().Length == 1 ? new object[] { value } : null);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        /// <summary>
        /// Matching here is plain name equality against every live object. Unity's GameObject.Find
        /// also treats a name containing '/' as a path through the hierarchy, but this stub never
        /// does.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.objects)
                if (!go.destroyed && go.name == name && go.activeInHierarchy)
                    return go;
            return null;
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub. Unity throws a UnityException for an
        /// undefined tag.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Engine.objects)
                if (!go.destroyed && go.tag == tag && go.activeInHierarchy)
                    return go;
            return null;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>();
            // Every shape other than Sphere gets a BoxCollider here. Unity gives Capsule and
            // Cylinder a CapsuleCollider and gives Plane and Quad a MeshCollider.
            if (type == PrimitiveType.Sphere)
                go.AddComponent<SphereCollider>();
            else
                go.AddComponent<BoxCollider>();
            return go;
        }
    }
}
