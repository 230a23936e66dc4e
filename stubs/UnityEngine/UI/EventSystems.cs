// Stand-in for UnityEngine.EventSystems: pointer down/up handlers and their event data, sent by the host through EventSystem.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
    }

    public static class EventSystem
    {
        public static void SendPointerDown(GameObject go, Vector2 pos)
        {
            PointerEventData data = new PointerEventData { position = pos };
            foreach (Component c in Handlers<IPointerDownHandler>(go))
                Engine.Guard(() => ((IPointerDownHandler)c).OnPointerDown(data));
        }

        public static void SendPointerUp(GameObject go, Vector2 pos)
        {
            PointerEventData data = new PointerEventData { position = pos };
            foreach (Component c in Handlers<IPointerUpHandler>(go))
                Engine.Guard(() => ((IPointerUpHandler)c).OnPointerUp(data));
        }

        // As Unity's ExecuteEvents.ExecuteHierarchy (a handler's exception is reported, not thrown): the handlers on the nearest object, from go up its parents, that has an active one.
        static List<Component> Handlers<T>(GameObject go)
        {
            List<Component> found = new List<Component>();
            for (Transform t = go != null ? go.transform : null; t != null && found.Count == 0; t = t.parent)
            {
                foreach (Component c in t.gameObject.GetComponents<Component>())
                {
                    Behaviour b = c as Behaviour;
                    if (c is T && (b == null || b.isActiveAndEnabled))
                        found.Add(c);
                }
            }
            return found;
        }
    }
}
