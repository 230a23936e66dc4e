// Stand-in for UnityEngine's Renderer family (Renderer, MeshRenderer, LineRenderer, TrailRenderer): values kept, OnBecameVisible/Invisible from Camera.main's view.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Visibility is judged only against Camera.main and only by the transform's position point.
    /// Unity tests the renderer's bounds against every camera, so here a large object whose centre
    /// leaves the screen reports invisible.
    /// </summary>
    public class Renderer : Component
    {
        static readonly List<Renderer> all = new List<Renderer>();

        public Material sharedMaterial;
        bool enabledFlag = true;
        [System.NonSerialized] Material ownMaterial;
        [System.NonSerialized] bool visible;

        public bool enabled
        {
            get { return enabledFlag; }
            set { enabledFlag = value; }
        }

        // As in Unity, reading material gives this renderer its own copy of the shared material the first time.
        public Material material
        {
            get
            {
                if (sharedMaterial != null && !ReferenceEquals(sharedMaterial, ownMaterial))
                {
                    ownMaterial = new Material(sharedMaterial);
                    ownMaterial.name = sharedMaterial.name + " (Instance)";
                    sharedMaterial = ownMaterial;
                }
                return sharedMaterial;
            }
            set { sharedMaterial = value; }
        }

        public bool isVisible
        {
            get { return visible; }
        }

        internal override void OnEngineAttach()
        {
            all.Add(this);
        }

        internal override void OnEngineDetach()
        {
            all.Remove(this);
        }

        internal static void EngineReset()
        {
            all.Clear();
        }

        // After LateUpdate: a renderer is visible when it is enabled, on an active object, and its position is inside Camera.main's view.
        internal static void EngineUpdateVisibility()
        {
            Camera cam = Camera.main;
            foreach (Renderer r in all.ToArray())
            {
                if (r == null || !r.gameObject.activeInHierarchy)
                {
                    if (!ReferenceEquals(r, null))
                        r.visible = false;
                    continue;
                }
                bool now = false;
                if (cam != null && r.enabledFlag)
                {
                    Vector3 p = cam.WorldToScreenPoint(r.transform.position);
                    now = p.z > 0f && p.x >= 0f && p.x <= Screen.width && p.y >= 0f && p.y <= Screen.height;
                }
                if (now == r.visible)
                    continue;
                r.visible = now;
                r.gameObject.SendMessage(now ? "OnBecameVisible" : "OnBecameInvisible", null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[2];
        public float startWidth = 1f;
        public float endWidth = 1f;

        public int positionCount
        {
            get { return positions.Length; }
            set { System.Array.Resize(ref positions, value); }
        }

        public void SetVertexCount(int count)
        {
            positionCount = count;
        }

        public void SetPosition(int index, Vector3 position)
        {
            if (index < 0 || index >= positions.Length)
            {
                Debug.LogError("LineRenderer.SetPosition index out of bounds!");
                return;
            }
            positions[index] = position;
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    public class TrailRenderer : Renderer
    {
        public Gradient colorGradient = new Gradient();

        // No trail points are kept, so there is nothing to clear.
        public void Clear()
        {
        }
    }
}
