// Stand-in for UnityEngine's Camera: an orthographic camera (orthographicSize, WorldToScreenPoint) and Camera.main; nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        static readonly List<Camera> all = new List<Camera>();

        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (Camera c in all)
                    if (c != null && c.enabled && c.gameObject.activeInHierarchy && c.gameObject.tag == "MainCamera")
                        return c;
                return null;
            }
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

        // Orthographic projection along the camera's forward: screen centre at the camera, orthographicSize = half the screen height in world units.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = position - t.position;
            // Always orthographic, unlike Unity, where a camera projects in perspective unless set
            // orthographic.
            float pixelsPerUnit = (Screen.height / 2f) / orthographicSize;
            return new Vector3(
                Screen.width / 2f + Vector3.Dot(d, t.right) * pixelsPerUnit,
                Screen.height / 2f + Vector3.Dot(d, t.up) * pixelsPerUnit,
                Vector3.Dot(d, t.forward));
        }
    }
}
