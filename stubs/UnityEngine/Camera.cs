// Stand-in for UnityEngine.Camera and UnityEngine.Screen: orthographic conversions between world, viewport and screen.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 1242;
        public static int height { get; private set; } = 2688;

        /// <summary>
        /// Takes effect at once and ignores fullscreen, unlike Unity, which applies the change at
        /// the end of the frame.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public sealed class Camera : Behaviour
    {
        internal static readonly List<Camera> all = new List<Camera>();

        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;
        public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);

        // The first enabled camera tagged "MainCamera"; when none is tagged, the first enabled camera.
        public static Camera main
        {
            // When no enabled camera is tagged MainCamera, Unity gives null, but this stub gives
            // the first enabled camera.
            get
            {
                Camera first = null;
                foreach (Camera c in all)
                {
                    if (!c.isActiveAndEnabled)
                    {
                        continue;
                    }
                    if (c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                    first = first ?? c;
                }
                return first;
            }
        }

        public float aspect
        {
            get { return pixelHeight == 0 ? 1f : pixelWidth / (float)pixelHeight; }
        }

        public int pixelWidth
        {
            get { return Screen.width; }
        }

        public int pixelHeight
        {
            get { return Screen.height; }
        }

        /// <summary>
        /// Always maps by the orthographic box, even when orthographic is false, where Unity would
        /// project by perspective.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
            return new Vector3(local.x / (2f * orthographicSize * aspect) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * orthographicSize * aspect, (position.y - 0.5f) * 2f * orthographicSize, position.z);
            return t.position + t.rotation * local;
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 p = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(p, transform.forward);
        }
    }
}
