// Stands in for UnityEngine.Camera and GeometryUtility: plain perspective math from the camera's
// transform and a fixed view aspect; nothing is drawn.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only perspective projection is modelled: there is no orthographic mode, and all viewport
    /// math takes fieldOfView as the vertical angle.
    /// </summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        /// <summary>
        /// Stays at 16:9 unless set, whereas Unity's default aspect follows the screen or target
        /// texture size.
        /// </summary>
        public float aspect = 16f / 9f;
        public int cullingMask = -1;
        public float[] layerCullDistances = new float[32];

        // The first enabled camera on an active GameObject tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType(typeof(Camera)))
                    if (c.isActiveAndEnabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        float HalfHeight(float depth) => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) * depth;

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float hh = HalfHeight(local.z), hw = hh * aspect;
            if (hh == 0) return new Vector3(0.5f, 0.5f, local.z);
            return new Vector3(0.5f + local.x / (2 * hw), 0.5f + local.y / (2 * hh), local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float hh = HalfHeight(v.z), hw = hh * aspect;
            var local = new Vector3((v.x - 0.5f) * 2 * hw, (v.y - 0.5f) * 2 * hh, v.z);
            return transform.position + transform.rotation * local;
        }

        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            Vector3 dir = near - transform.position;
            return new Ray(near, dir);
        }
    }

    public static class GeometryUtility
    {
        // Six planes (left, right, bottom, top, near, far) with normals pointing into the view volume.
        public static Plane[] CalculateFrustumPlanes(Camera cam)
        {
            float n = cam.nearClipPlane, f = cam.farClipPlane;
            Vector3 P(float x, float y, float z) => cam.ViewportToWorldPoint(new Vector3(x, y, z));
            Vector3 inside = P(0.5f, 0.5f, (n + f) / 2);
            Plane Through(Vector3 a, Vector3 b, Vector3 c)
            {
                var plane = new Plane(Vector3.Cross(b - a, c - a), a);
                return plane.GetDistanceToPoint(inside) >= 0 ? plane : new Plane(-plane.normal, a);
            }
            return new[]
            {
                Through(P(0, 0, n), P(0, 1, n), P(0, 0, f)),
                Through(P(1, 0, n), P(1, 1, n), P(1, 0, f)),
                Through(P(0, 0, n), P(1, 0, n), P(0, 0, f)),
                Through(P(0, 1, n), P(1, 1, n), P(0, 1, f)),
                Through(P(0, 0, n), P(1, 0, n), P(0, 1, n)),
                Through(P(0, 0, f), P(1, 0, f), P(0, 1, f)),
            };
        }

        // False when the box lies wholly behind one of the planes.
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
        {
            foreach (var p in planes)
            {
                Vector3 n = p.normal, c = bounds.center, e = bounds.extents;
                float reach = Math.Abs(n.x) * e.x + Math.Abs(n.y) * e.y + Math.Abs(n.z) * e.z;
                if (p.GetDistanceToPoint(c) + reach < 0) return false;
            }
            return true;
        }
    }
}
