// Stand-in for the engine (UnityEngine): Camera — a pinhole (or orthographic) camera over Screen.width x Screen.height:
// main, ScreenPointToRay, WorldToScreenPoint, ScreenToWorldPoint.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, orthographicSize = 5f;
        public bool orthographic;

        /// <summary>The first active camera tagged MainCamera, else the first active camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in EngineLoop.s_cameras)
                {
                    if (!c.isActiveAndEnabled) continue;
                    if (c.m_go.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                // Unity's Camera.main returns null when no enabled camera is tagged MainCamera;
                // this stub falls back to the first active camera.
                return first;
            }
        }

        public float aspect { get { return Screen.height == 0 ? 1f : (float)Screen.width / Screen.height; } }

        // viewport offsets from the centre (-1..1) scaled to camera-space units at depth 1 (perspective) or 1 (ortho)
        float HalfH { get { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); } }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float x = (pos.x / Screen.width * 2f - 1f) * HalfH * aspect, y = (pos.y / Screen.height * 2f - 1f) * HalfH;
            Transform t = transform;
            if (orthographic) return new Ray(t.position + t.rotation * new Vector3(x, y, nearClipPlane), t.forward);
            Vector3 dir = t.rotation * new Vector3(x, y, 1f);
            return new Ray(t.position + dir * nearClipPlane, dir);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 p = Quaternion.Inverse(t.rotation) * (position - t.position);
            float k = orthographic ? 1f : (Math.Abs(p.z) < 1e-9f ? 1e-9f : p.z);
            float vx = p.x / (k * HalfH * aspect), vy = p.y / (k * HalfH);
            return new Vector3((vx + 1f) * 0.5f * Screen.width, (vy + 1f) * 0.5f * Screen.height, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float z = orthographic ? 1f : position.z;
            float x = (position.x / Screen.width * 2f - 1f) * HalfH * aspect * z, y = (position.y / Screen.height * 2f - 1f) * HalfH * z;
            return transform.position + transform.rotation * new Vector3(x, y, position.z);
        }
    }
}
