// Stand-in for Unity's engine: box-only physics (axis-aligned colliders, raycasts, character and
// rigidbody moves that stop at solid faces, trigger messages), cameras and renderers.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>
        /// Boxes stay aligned to the world axes and ignore the transform's rotation, unlike Unity's
        /// colliders, which turn with their object.
        /// </summary>
        internal abstract Vector3 extents { get; }
        internal Vector3 min => transform.position - extents;
        internal Vector3 max => transform.position + extents;

        internal bool Contains(Vector3 p) =>
            Enumerable.Range(0, 3).All(i => p[i] > min[i] && p[i] < max[i]);

        internal bool Overlaps(Collider o, int skipAxis = -1) =>
            Enumerable.Range(0, 3).All(i => i == skipAxis || (min[i] < o.max[i] && max[i] > o.min[i]));

        // Moves along each axis in turn up to the face of an enabled solid collider; true where it stopped.
        internal bool[] Sweep(Vector3 motion)
        {
            bool[] blocked = new bool[3];
            Collider[] solids = Physics.Colliders().Where(o => !o.isTrigger && o.gameObject != gameObject).ToArray();
            for (int i = 0; i < 3; i++)
            {
                float d = motion[i];
                foreach (Collider o in solids)
                {
                    if (!Overlaps(o, i))
                        continue;
                    if (d > 0 && max[i] <= o.min[i] + 1e-4f && max[i] + d > o.min[i])
                        d = o.min[i] - max[i];
                    else if (d < 0 && min[i] >= o.max[i] - 1e-4f && min[i] + d < o.max[i])
                        d = o.max[i] - min[i];
                    else
                        continue;
                    blocked[i] = true;
                }
                Vector3 p = transform.position;
                p[i] += d;
                transform.position = p;
            }
            return blocked;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 extents => size * 0.5f;
    }

    /// <summary>
    /// A box rather than Unity's capsule. Move here returns nothing, where Unity returns
    /// CollisionFlags, and it only stops at faces, with no step offset or slope handling.
    /// </summary>
    public class CharacterController : Collider
    {
        public float height = 2f, radius = 0.5f;

        internal override Vector3 extents => new Vector3(radius, height / 2, radius);

        public void Move(Vector3 motion)
        {
            if (enabled)
                Sweep(motion);
        }
    }

    public enum ForceMode { Acceleration }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        /// <summary>
        /// angularVelocity is stored but never turns the body, and gravity is a fixed -9.81 on y
        /// rather than Physics.gravity, unlike Unity.
        /// </summary>
        public Vector3 linearVelocity, angularVelocity;
        private Vector3 acceleration;

        public Vector3 position => transform.position;

        public void AddForce(Vector3 force, ForceMode mode)
        {
            acceleration = acceleration + force;
        }

        internal void Step()
        {
            linearVelocity = linearVelocity + (acceleration + (useGravity ? new Vector3(0, -9.81f, 0) : Vector3.zero)) * Time.deltaTime;
            acceleration = Vector3.zero;
            Collider own = GetComponent<Collider>();
            if (own == null || !own.enabled)
            {
                // A body whose collider is off passes through everything.
                transform.position = transform.position + linearVelocity * Time.deltaTime;
                return;
            }
            bool[] blocked = own.Sweep(linearVelocity * Time.deltaTime);
            for (int i = 0; i < 3; i++)
                if (blocked[i])
                    linearVelocity[i] = 0;
        }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> Colliders() =>
            Object.FindObjectsOfType<Collider>().Where(c => c.enabled);

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) =>
            Raycast(new Ray(origin, direction), out RaycastHit _, maxDistance);

        // The nearest enabled collider the ray enters within maxDistance, triggers included; one
        // that holds the origin is ignored.
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            float best = maxDistance;
            foreach (Collider c in Colliders().Where(c => !c.Contains(ray.origin)))
            {
                float near = 0, far = best;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Mathf.Abs(ray.direction[i]) < 1e-6f)
                    {
                        if (ray.origin[i] < c.min[i] || ray.origin[i] > c.max[i])
                            near = far + 1;
                        continue;
                    }
                    float t1 = (c.min[i] - ray.origin[i]) / ray.direction[i], t2 = (c.max[i] - ray.origin[i]) / ray.direction[i];
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    best = near;
                    hit.collider = c;
                }
            }
            return hit.collider != null;
        }

        // Host side: the physics step of a frame, then OnTriggerEnter for newly overlapping pairs.
        internal static void Step()
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
                rb.Step();
            Collider[] all = Colliders().ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if ((all[i].isTrigger || all[j].isTrigger) && all[i].gameObject != all[j].gameObject && all[i].Overlaps(all[j]))
                        now.Add((all[i], all[j]));
            // Only OnTriggerEnter is sent, with no OnTriggerStay or OnTriggerExit, and a pair
            // needs no Rigidbody or CharacterController, unlike Unity.
            foreach ((Collider a, Collider b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>())
                    m.Send("OnTriggerEnter", b);
                foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>())
                    m.Send("OnTriggerEnter", a);
            }
            touching = now;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Field of view is fixed at 60 degrees and cannot be set, unlike Unity's fieldOfView
        /// property.
        /// </summary>
        private const float fieldOfView = 60f;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public Ray ScreenPointToRay(Vector3 p)
        {
            float h = (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            Vector3 local = new Vector3((2 * p.x / Screen.width - 1) * h * Screen.width / Screen.height, (2 * p.y / Screen.height - 1) * h, 1);
            return new Ray(transform.position, transform.rotation * local);
        }
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        // Each renderer has a material of its own.
        public Material material { get; } = new Material();
    }
}
