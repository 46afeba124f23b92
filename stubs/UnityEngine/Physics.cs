// Stand-in for Unity's renderers, meshes, colliders, ray casts and camera. RaycastAll and Raycast test the
// enabled colliders of active objects: a MeshCollider its mesh's world triangles, a BoxCollider its world box.
// Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using N = System.Numerics;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];

        // Nothing reads bounds or normals here.
        public void RecalculateBounds() { }
        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public abstract class Collider : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger;

        /// <summary>Distance along the ray to this collider, or null when the ray misses within maxDistance.</summary>
        internal abstract float? Cast(Ray ray, float maxDistance);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override float? Cast(Ray ray, float maxDistance)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            if (Enumerable.Range(0, 3).All(i => Math.Abs(os[i]) <= half[i])) return null;
            float near = 0, far = maxDistance;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-9f) { if (Math.Abs(os[i]) > half[i]) return null; continue; }
                float t1 = (-half[i] - os[i]) / ds[i], t2 = (half[i] - os[i]) / ds[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return null;
            }
            return near;
        }
    }

    /// <summary>Collides with the mesh of its object's MeshFilter.</summary>
    public class MeshCollider : Collider
    {
        internal override float? Cast(Ray ray, float maxDistance)
        {
            // The mesh is read from the MeshFilter on each cast, so a new sharedMesh there applies
            // at once, while Unity's MeshCollider keeps its own sharedMesh.
            MeshFilter f = GetComponent<MeshFilter>();
            Mesh m = f == null ? null : f.sharedMesh;
            if (m == null) return null;
            N.Matrix4x4 world = transform.World;
            Vector3[] v = m.vertices.Select(p => Vector3.From(N.Vector3.Transform(p.Num, world))).ToArray();
            float? best = null;
            for (int i = 0; i + 2 < m.triangles.Length; i += 3)
            {
                float? t = Triangle(ray, v[m.triangles[i]], v[m.triangles[i + 1]], v[m.triangles[i + 2]]);
                if (t.HasValue && t.Value <= maxDistance && (best == null || t < best)) best = t;
            }
            return best;
        }

        static float? Triangle(Ray ray, Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 e1 = b - a, e2 = c - a, p = Vector3.Cross(ray.direction, e2);
            float det = Vector3.Dot(e1, p);
            // The determinant's sign is dropped, so a triangle is hit from either side, while
            // Unity's mesh ray casts skip back faces by default.
            if (Math.Abs(det) < 1e-9f) return null;
            Vector3 s = ray.origin - a;
            float u = Vector3.Dot(s, p) / det;
            if (u < 0 || u > 1) return null;
            Vector3 q = Vector3.Cross(s, e1);
            float w = Vector3.Dot(ray.direction, q) / det;
            if (w < 0 || u + w > 1) return null;
            float t = Vector3.Dot(e2, q) / det;
            return t >= 0 ? t : (float?)null;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public float distance;
        public Collider collider;
    }

    public static class Physics
    {
        public static RaycastHit[] RaycastAll(Ray ray, float distance)
        {
            if (ray.direction == Vector3.zero) return new RaycastHit[0];
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Engine.Find(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToList())
            {
                float? t = c.Cast(ray, distance);
                if (t.HasValue) hits.Add(new RaycastHit { distance = t.Value, collider = c });
            }
            return hits.ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            RaycastHit[] hits = RaycastAll(new Ray(origin, direction), Mathf.Infinity).OrderBy(h => h.distance).ToArray();
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }
    }

    /// <summary>An orthographic camera looking along its forward axis; the screen is Screen.width × Screen.height.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// Any Camera that FindObjectOfType returns is used, with no tag check, while Unity returns
        /// the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return (Camera)Object.FindObjectOfType(typeof(Camera)); } }

        float Unit { get { return 2 * orthographicSize / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 local = new Vector3((position.x - Screen.width / 2f) * Unit, (position.y - Screen.height / 2f) * Unit, 0);
            return new Ray(transform.position + transform.rotation * local, transform.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x / Unit + Screen.width / 2f, local.y / Unit + Screen.height / 2f, local.z);
        }
    }
}
