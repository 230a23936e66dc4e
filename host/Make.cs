// The host's object maker: what Unity's scene and prefab files would hold, made in code. Art is a blank placeholder.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Every other host builder creates its objects through these methods.
/// </summary>
public static class Make
{
    // A GameObject with a name, a parent, a layer and components; its components' fields are set by the caller.
    public static GameObject Obj(string name, Transform parent = null, int layer = 0, params Type[] components)
    {
        // SetParent with false keeps the new object's identity local transform, so it sits at the
        // parent's origin. Components are added in the order given.
        GameObject go = new GameObject(name);
        go.layer = layer;
        if (parent != null)
            go.transform.SetParent(parent, false);
        foreach (Type t in components)
            go.AddComponent(t);
        return go;
    }

    // A prefab: an inactive object kept outside any scene; Instantiate's copy starts active.
    public static GameObject Prefab(string name, int layer = 0, params Type[] components)
    {
        // No parent is taken here. The layer and components are set after Engine.MakePrefab.
        GameObject go = new GameObject(name);
        Engine.MakePrefab(go);
        go.layer = layer;
        foreach (Type t in components)
            go.AddComponent(t);
        return go;
    }

    public static BoxCollider Box(GameObject go, float size, bool trigger = false)
    {
        BoxCollider c = go.AddComponent<BoxCollider>();
        // The size is a cube edge: 4 gives a 4×4×4 box.
        c.size = Vector3.one * size;
        c.isTrigger = trigger;
        return c;
    }

    public static SphereCollider Sphere(GameObject go, float radius, bool trigger = false)
    {
        SphereCollider c = go.AddComponent<SphereCollider>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    // A UI element: its RectTransform's position is its screen point, sizeDelta its size.
    public static GameObject Ui(string name, Transform parent, float x = 0f, float y = 0f, float w = 160f, float h = 60f)
    {
        // The position is assigned after parenting and is a world position, so x and y are screen
        // points whatever the parent. The default size is 160×60.
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
            go.transform.SetParent(parent, false);
        go.transform.position = new Vector3(x, y, 0f);
        ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
        return go;
    }

    public static Text Text(string name, Transform parent, string text = "")
    {
        // Created at 0, 0; callers move it.
        Text t = Ui(name, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent, float x = 0f, float y = 0f)
    {
        Image i = Ui(name, parent, x, y).AddComponent<Image>();
        // The sprite takes the element's name.
        i.sprite = Sprite(name);
        return i;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick, float x = 0f, float y = 0f)
    {
        GameObject go = Ui(name, parent, x, y);
        // The Image is added before the Button. A null onClick adds no listener, which lets a
        // caller wire the click afterwards.
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        if (onClick != null)
            b.onClick.AddListener(onClick);
        return b;
    }

    public static Slider Slider(string name, Transform parent)
    {
        GameObject go = Ui(name, parent);
        Slider s = go.AddComponent<Slider>();
        // The fill is a child named after the slider plus "Fill", and becomes its fillRect.
        Image fill = Image(name + "Fill", go.transform);
        s.fillRect = (RectTransform)fill.transform;
        return s;
    }

    public static Canvas Canvas(string name = "Canvas")
    {
        // Centred on and sized to the current screen; a 1280×720 screen gives a canvas at 640,
        // 360.
        GameObject go = Ui(name, null, Screen.width / 2f, Screen.height / 2f, Screen.width, Screen.height);
        return go.AddComponent<Canvas>();
    }

    public static Camera Camera(string name, Transform parent = null, string tag = "MainCamera")
    {
        GameObject go = Obj(name, parent);
        // The default tag is "MainCamera", the tag Unity's Camera.main looks for.
        go.tag = tag;
        return go.AddComponent<Camera>();
    }

    public static AudioSource Audio(string name, Transform parent)
    {
        return Obj(name, parent).AddComponent<AudioSource>();
    }

    public static Sprite Sprite(string name)
    {
        // Returns a blank sprite that carries only a name.
        return new Sprite { name = name };
    }

    public static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    public static Material Mat(string name)
    {
        return new Material { name = name };
    }
}
