// Stand-in for the Unity engine: orthographic Camera (view mapping and visibility messages)
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;

        // Which renderers were in the main camera's view at the last check.
        private static Dictionary<Renderer, bool> visible = new Dictionary<Renderer, bool>(SameObjectComparer<Renderer>.Instance);

        // The enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera != null && camera.enabled && camera.gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Perspective mode and camera rotation are ignored here, while Unity honours both, so this
        /// mapping matches Unity only for an unrotated orthographic camera.
        /// </summary>
        private float ViewHeight
        {
            get { return orthographicSize * 2f; }
        }

        private float ViewWidth
        {
            get { return ViewHeight * (float)Screen.width / (float)Screen.height; }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3((position.x - centre.x) / ViewWidth + 0.5f,
                (position.y - centre.y) / ViewHeight + 0.5f,
                position.z - centre.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (position.x - 0.5f) * ViewWidth,
                centre.y + (position.y - 0.5f) * ViewHeight,
                centre.z + position.z);
        }

        // Sends OnBecameVisible / OnBecameInvisible for renderers entering or leaving the main
        // camera's view.
        internal static void SendVisibilityMessages()
        {
            Camera camera = main;
            if (camera == null)
            {
                visible.Clear();
                return;
            }
            Vector3 centre = camera.transform.position;
            float halfWidth = camera.ViewWidth * 0.5f, halfHeight = camera.ViewHeight * 0.5f;

            Dictionary<Renderer, bool> now = new Dictionary<Renderer, bool>(SameObjectComparer<Renderer>.Instance);
            List<Renderer> changed = new List<Renderer>();
            foreach (Renderer renderer in Object.FindObjectsOfType<Renderer>())
            {
                if (renderer == null || now.ContainsKey(renderer))
                {
                    continue;
                }
                Bounds b = renderer.bounds;
                bool isVisible = renderer.enabled
                    && b.max.x >= centre.x - halfWidth && b.min.x <= centre.x + halfWidth
                    && b.max.y >= centre.y - halfHeight && b.min.y <= centre.y + halfHeight;
                now[renderer] = isVisible;

                bool was;
                // Only the main camera is tested here, as an x/y box with no clip planes, while
                // Unity sends these messages when any camera starts or stops seeing the renderer.
                if (visible.TryGetValue(renderer, out was) ? was != isVisible : isVisible)
                {
                    changed.Add(renderer);
                }
            }
            visible = now;

            foreach (Renderer renderer in changed)
            {
                if (renderer != null)
                {
                    renderer.gameObject.SendMessage(now[renderer] ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
