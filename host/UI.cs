// The host's part of Unity's UI input: finds the button a `click` names, and sends pointer events to the UI element under a touch
// (a RectTransform's position is its screen point, its sizeDelta its size, as on a screen-space canvas).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class UI
{
    static readonly List<GameObject> pressed = new List<GameObject>();

    public static Button FindButton(string name)
    {
        foreach (Button b in Object.FindObjectsOfType<Button>())
            if (b.name == name && b.enabled && b.interactable)
                return b;
        return null;
    }

    public static void PointerDown(Vector2 point)
    {
        foreach (RectTransform rt in Object.FindObjectsOfType<RectTransform>())
        {
            Vector3 p = rt.position;
            Vector2 half = rt.sizeDelta * 0.5f;
            if (point.x >= p.x - half.x && point.x <= p.x + half.x && point.y >= p.y - half.y && point.y <= p.y + half.y
                && rt.GetComponent<IPointerDownHandler>() != null && (rt.GetComponent<Graphic>() == null || rt.GetComponent<Graphic>().raycastTarget))
            {
                pressed.Add(rt.gameObject);
                EventSystem.SendPointerDown(rt.gameObject, point);
            }
        }
    }

    public static void PointerUp(Vector2 point)
    {
        foreach (GameObject go in pressed)
            if (go != null)
                EventSystem.SendPointerUp(go, point);
        pressed.Clear();
    }
}
