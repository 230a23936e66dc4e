// Stand-in for the Unity engine's player loop (host API): the object registry, the lifecycle messages, Instantiate's copy,
// deferred Destroy, the frame step and scene loading. The host calls Engine.Step() once per frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal class PendingInvoke
        {
            public string method;
            public float due;
            public float rate;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly List<Action> nextFrame = new List<Action>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();
        static List<Component> deferred;

        public static int exceptionCount { get; private set; }

        internal static void RunNextFrame(Action a)
        {
            nextFrame.Add(a);
        }

        // ---- errors ----

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            exceptionCount++;
            Console.Out.WriteLine(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
        }

        public static void Guard(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static object Call(object target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, args);
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            Dictionary<string, MethodInfo> cache;
            if (!methodCache.TryGetValue(type, out cache))
                methodCache[type] = cache = new Dictionary<string, MethodInfo>();
            MethodInfo found;
            if (cache.TryGetValue(name, out found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod)
                    {
                        found = m;
                        break;
                    }
            cache[name] = found;
            return found;
        }

        // ---- lifecycle ----

        internal static void Attach(Component c)
        {
            if (c is MonoBehaviour mb)
                behaviours.Add(mb);
            c.OnEngineAttach();
        }

        internal static void Born(Component c)
        {
            if (deferred != null)
            {
                deferred.Add(c);
                return;
            }
            BringToLife(c);
        }

        static void BringToLife(Component c)
        {
            c.born = true;
            if (!c.destroyed && c.gameObject.activeInHierarchy)
                Wake(c);
        }

        static void Wake(Component c)
        {
            if (!(c is MonoBehaviour mb))
                return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                SendLifecycle(mb, "Awake");
            }
            if (mb.enabledRaw && !mb.destroyed && mb.gameObject.activeInHierarchy)
                SendLifecycle(mb, "OnEnable");
        }

        internal static void SendLifecycle(Component c, string message)
        {
            MethodInfo m = FindMethod(c.GetType(), message);
            if (m == null)
                return;
            object result = Call(c, m, m.GetParameters().Length == 1 ? new object[] { null } : null);
            if (result is IEnumerator routine && c is MonoBehaviour mb)
                mb.StartCoroutine(routine);
        }

        /// <summary>
        /// Unlike Unity, whose AddComponent and Instantiate run Awake at once, components born
        /// while builder runs wait: all are flagged born first, then woken in birth order, so Awake
        /// and OnEnable can already see objects built later in the same call. A nested Build keeps
        /// its own batch, wakes it when it ends and restores the outer one.
        /// </summary>
        public static void Build(Action builder)
        {
            List<Component> outer = deferred;
            deferred = new List<Component>();
            try
            {
                builder();
            }
            catch (Exception e)
            {
                Report(e);
            }
            List<Component> born = deferred;
            deferred = outer;
            foreach (Component c in born)
                c.born = true;
            foreach (Component c in born)
                if (!c.destroyed && c.gameObject.activeInHierarchy)
                    Wake(c);
        }

        internal static void ActivationChanged(GameObject go, bool before)
        {
            bool now = go.activeInHierarchy;
            if (before == now)
                return;
            List<Component> list = new List<Component>();
            CollectSubtree(go.transform, list);
            foreach (Component c in list)
            {
                if (!c.born || c.destroyed)
                    continue;
                if (now)
                {
                    if (c.gameObject.activeInHierarchy)
                        Wake(c);
                }
                else if (c is MonoBehaviour mb)
                {
                    if (mb.enabledRaw)
                        SendLifecycle(mb, "OnDisable");
                    mb.StopAllCoroutines();
                }
            }
        }

        static void CollectSubtree(Transform t, List<Component> list)
        {
            list.AddRange(t.gameObject.components);
            foreach (Transform child in t.children.ToArray())
                CollectSubtree(child, list);
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                List<Component> list = new List<Component>();
                CollectSubtree(go.transform, list);
                bool active = go.activeInHierarchy;
                foreach (Component c in list)
                    if (active && c.born && c is MonoBehaviour mb && mb.enabledRaw && mb.gameObject.activeInHierarchy)
                        SendLifecycle(mb, "OnDisable");
                foreach (Component c in list)
                    if (c is MonoBehaviour mb && mb.awoken)
                        SendLifecycle(mb, "OnDestroy");
                Transform t = go.transform;
                if (t.parentTransform != null)
                    t.parentTransform.children.Remove(t);
                t.parentTransform = null;
                MarkDestroyed(t);
            }
            else if (obj is Component comp)
            {
                // Destroying a Transform is silently ignored here; Unity logs an error and asks
                // for the GameObject to be destroyed instead.
                if (comp is Transform)
                    return;
                if (comp.born && comp is MonoBehaviour mb)
                {
                    if (mb.enabledRaw && mb.gameObject.activeInHierarchy)
                        SendLifecycle(mb, "OnDisable");
                    if (mb.awoken)
                        SendLifecycle(mb, "OnDestroy");
                }
                Detach(comp);
                comp.gameObject.components.Remove(comp);
            }
            else
                obj.destroyed = true;
        }

        static void MarkDestroyed(Transform t)
        {
            foreach (Transform child in t.children)
                MarkDestroyed(child);
            t.gameObject.destroyed = true;
            foreach (Component c in t.gameObject.components)
                Detach(c);
        }

        static void Detach(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                mb.invokes.Clear();
            }
            try
            {
                c.OnEngineDetach();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        internal static void UnloadScene()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentTransform == null && !go.dontDestroy && !go.isPrefab)
                    DestroyNow(go);
            Purge();
        }

        static void Purge()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                Object asset = (Object)Activator.CreateInstance(original.GetType());
                CopyFields(original, asset, new Dictionary<object, object>());
                asset.name = original.name + "(Clone)";
                return asset;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> born = new List<Component>();
            GameObject copy = CopyObject(source.transform, map, born);
            copy.name = source.name + "(Clone)";
            if (source.isPrefab)
                copy.activeSelfFlag = true;
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, (Component)pair.Value, map);
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            if (place)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            foreach (Component c in born)
                Attach(c);
            // Inside a Build the copies join its batch, so Instantiate returns before their Awake
            // has run, unlike Unity.
            if (deferred != null)
                deferred.AddRange(born);
            else
                foreach (Component c in born)
                    BringToLife(c);
            return (Object)map[original];
        }

        static GameObject CopyObject(Transform from, Dictionary<object, object> map, List<Component> born)
        {
            GameObject src = from.gameObject;
            GameObject go = new GameObject(src.name, from is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfFlag = src.activeSelfFlag;
            Transform t = go.transform;
            t.localPos = from.localPos;
            t.localRot = from.localRot;
            t.localScl = from.localScl;
            if (from is RectTransform fr && t is RectTransform tr)
            {
                tr.sizeDelta = fr.sizeDelta;
                tr.anchoredPosition = fr.anchoredPosition;
            }
            t.born = true;
            map[src] = go;
            map[from] = t;
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType());
                nc.gameObject = go;
                if (c is Behaviour b)
                    ((Behaviour)nc).enabledRaw = b.enabledRaw;
                go.components.Add(nc);
                map[c] = nc;
                born.Add(nc);
            }
            foreach (Transform child in from.children)
            {
                GameObject childCopy = CopyObject(child, map, born);
                childCopy.transform.parentTransform = t;
                t.children.Add(childCopy.transform);
            }
            return go;
        }

        static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(Engine).Assembly;
        }

        static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list;
            if (fieldCache.TryGetValue(type, out list))
                return list;
            list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral)
                        continue;
                    if (!IsEngineType(t) && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)
                        continue;
                    if (!IsSerializableType(f.FieldType))
                        continue;
                    list.Add(f);
                }
            fieldCache[type] = list;
            return list;
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsArray)
                return IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !typeof(Object).IsAssignableFrom(t))
                return false;
            return t.IsSerializable || (t.IsValueType && IsEngineType(t));
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null)
                return null;
            if (v is Object uo)
            {
                object mapped;
                return map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string)
                return v;
            if (v is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && t.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            if (t.IsValueType && IsEngineType(t))
                return v;
            object clone = t.IsValueType || t.GetConstructor(Type.EmptyTypes) == null ? System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsNotSerialized)
                    f.SetValue(clone, IsSerializableType(f.FieldType) ? CopyValue(f.GetValue(v), map) : f.GetValue(v));
            return clone;
        }

        // ---- the frame ----

        public static void Step()
        {
            Time.frameCount++;
            // Callbacks from RunNextFrame run first, before time advances or any message is sent:
            // one queued during frame N runs at the start of step N+1, and one queued while these
            // run waits a further step.
            Action[] actions = nextFrame.ToArray();
            nextFrame.Clear();
            foreach (Action a in actions)
                Guard(a);
            Input.EngineBeginFrame();
            // Time moves by the fixed frameStep each step, scaled by timeScale, not by measured
            // frame time as in Unity; with frameStep 0.02 and timeScale 0.5, scaled time gains
            // 0.01.
            Time.unscaledNow += Time.frameStep;
            Time.scaledTime += Time.frameStep * Time.timeScale;
            // Fixed steps catch up with scaled time with no cap, where Unity limits them by
            // Time.maximumDeltaTime (frameStep 0.02, fixedDeltaTime 0.02, timeScale 2 gives two
            // steps). They also run before the Start passes, so a behaviour gets no FixedUpdate in
            // the frame of its Start, though Unity calls Start before the first FixedUpdate.
            while (Time.fixedDeltaTime > 0f && Time.fixedTime + Time.fixedDeltaTime <= Time.scaledTime)
            {
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                ForEachLive("FixedUpdate");
                Guard(() => Physics.EngineFixedStep(Time.fixedDeltaTime));
                Time.inFixedStep = false;
            }
            MonoBehaviour[] snapshot = behaviours.ToArray();
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                    if (!mb.started && mb.born && !mb.destroyed && mb.enabledRaw && mb.gameObject.activeInHierarchy)
                    {
                        mb.started = true;
                        any = true;
                        SendLifecycle(mb, "Start");
                    }
                if (!any)
                    break;
            }
            foreach (MonoBehaviour mb in snapshot)
                if (mb.started)
                    Tick(mb, "Update");
            foreach (MonoBehaviour mb in snapshot)
                RunCoroutinesAndInvokes(mb);
            Guard(DG.Tweening.DOTween.EngineUpdate);
            foreach (MonoBehaviour mb in snapshot)
                if (mb.started)
                    Tick(mb, "LateUpdate");
            Guard(Renderer.EngineUpdateVisibility);
            // OnGUI is called once per step here with no event, while Unity calls it several times
            // a frame, once for each GUI event.
            ForEachLive("OnGUI");
            EndOfFrame();
        }

        static void ForEachLive(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started)
                    Tick(mb, message);
        }

        static void Tick(MonoBehaviour mb, string message)
        {
            if (mb.destroyed || !mb.enabledRaw || !mb.gameObject.activeInHierarchy)
                return;
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m != null && m.GetParameters().Length == 0)
                Call(mb, m, null);
        }

        static void RunCoroutinesAndInvokes(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.born)
                return;
            if (mb.coroutines.Count > 0 && mb.gameObject.activeInHierarchy)
            {
                foreach (Coroutine c in mb.coroutines.ToArray())
                    c.Step();
                mb.coroutines.RemoveAll(c => c.done);
            }
            if (mb.invokes.Count == 0)
                return;
            foreach (PendingInvoke inv in mb.invokes.ToArray())
            {
                if (mb.destroyed || Time.time < inv.due || !mb.invokes.Contains(inv))
                    continue;
                if (inv.rate > 0f)
                    inv.due += inv.rate;
                else
                    mb.invokes.Remove(inv);
                MethodInfo m = FindMethod(mb.GetType(), inv.method);
                if (m == null)
                    Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + inv.method + " couldn't be called.");
                else
                    Call(mb, m, null);
            }
        }

        static void EndOfFrame()
        {
            for (int i = 0; i < destroyQueue.Count; i++)
            {
                KeyValuePair<Object, float> d = destroyQueue[i];
                if (d.Key.destroyed)
                {
                    destroyQueue.RemoveAt(i--);
                }
                else if (d.Value <= Time.time)
                {
                    destroyQueue.RemoveAt(i--);
                    DestroyNow(d.Key);
                }
            }
            Purge();
            if (SceneManager.pending != null)
                SceneManager.LoadPending();
        }

        public static void SendApplicationFocus(bool focus)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.gameObject.activeInHierarchy)
                {
                    MethodInfo m = FindMethod(mb.GetType(), "OnApplicationFocus");
                    if (m != null)
                        Call(mb, m, new object[] { focus });
                }
        }

        public static void MakePrefab(GameObject go)
        {
            go.activeSelfFlag = false;
            go.isPrefab = true;
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parentTransform == null)
                    DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            nextFrame.Clear();
            deferred = null;
            exceptionCount = 0;
            Time.Reset();
            SceneManager.Reset();
            Input.EngineReset();
            Physics.EngineReset();
            DG.Tweening.DOTween.EngineReset();
            PlayerPrefs.EngineReset();
        }
    }
}
