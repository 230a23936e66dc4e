// The host's part of Unity's UI input: finds the button a `click` names, and sends pointer events to the UI element under a touch
// (a RectTransform's position is its screen point, its sizeDelta its size, as on a screen-space canvas).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class UI
{
    /// <summary>
    /// Objects that received a pointer down; PointerUp releases all of them at once and empties the
    /// list.
    /// </summary>
    static readonly List<GameObject> pressed = new List<GameObject>();

    /// <summary>
    /// Returns the first button with this name that is enabled and interactable, or null if there
    /// is none.
    /// </summary>
    public static Button FindButton(string name)
    {
        foreach (Button b in Object.FindObjectsOfType<Button>())
            if (b.name == name && b.enabled && b.interactable)
                return b;
        return null;
    }

    public static void PointerDown(Vector2 point)
    {
        Transform hit = null;
        // Only root objects start a walk, so every UI tree is searched from its top.
        foreach (RectTransform rt in Object.FindObjectsOfType<RectTransform>())
            if (rt.parent == null)
                hit = Topmost(rt, point, hit);
        // Climbs from the hit to the nearest object with a down handler; if there is none, the
        // touch is dropped.
        while (hit != null && hit.GetComponent<IPointerDownHandler>() == null)
            hit = hit.parent;
        if (hit != null)
        {
            pressed.Add(hit.gameObject);
            EventSystem.SendPointerDown(hit.gameObject, point);
        }
    }

    // As Unity's raycast: of the raycast-target graphics under the point, the one drawn last (a parent before its children, siblings
    // in order) takes the touch; its handler, on it or a parent, gets it, and what it covers gets nothing.
    static Transform Topmost(Transform t, Vector2 point, Transform hit)
    {
        // An inactive object hides its whole subtree.
        if (!t.gameObject.activeSelf)
            return hit;
        Graphic g = t.GetComponent<Graphic>();
        RectTransform rt = t as RectTransform;
        if (g != null && rt != null && g.enabled && g.raycastTarget)
        {
            Vector3 p = rt.position;
            Vector2 half = rt.sizeDelta * 0.5f;
            // Edges are inclusive. Example: position (100,50) and sizeDelta (40,20) cover x
            // 80..120 and y 40..60.
            if (point.x >= p.x - half.x && point.x <= p.x + half.x && point.y >= p.y - half.y && point.y <= p.y + half.y)
                hit = t;
        }
        foreach (Transform child in t)
            hit = Topmost(child, point, hit);
        return hit;
    }

    public static void PointerUp(Vector2 point)
    {
        foreach (GameObject go in pressed)
            if (go != null)
                EventSystem.SendPointerUp(go, point);
        pressed.Clear();
    }
}
