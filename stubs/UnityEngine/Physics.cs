// Stand-in for Unity's physics (UnityEngine): box colliders, rigidbodies without gravity, queries,
// and OnTriggerEnter/OnCollisionEnter for pairs that begin to touch.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.AI;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    /// <summary>An axis-aligned box around the object's position; rotation is not applied.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public override Bounds bounds => new Bounds(transform.position + center, size);
    }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePositionY = 4 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        public RigidbodyConstraints constraints;

        /// <summary>A force acting for one physics step of 0.02 s.</summary>
        public void AddForce(Vector3 force) => velocity += force * 0.02f / mass;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Transform transform => collider.transform;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) => layerName == "Default" ? 0 : layerName == "Floor" ? 8 : -1;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static IEnumerable<Collider> Colliders() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled);

        /// <summary>Moves agents and rigidbodies, then sends the enter messages of new contacts.</summary>
        internal static void Step()
        {
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>()) agent.Move();
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if ((body.constraints & RigidbodyConstraints.FreezePositionY) != 0) body.velocity.y = 0;
                body.transform.position += body.velocity * Time.deltaTime;
                body.velocity *= Mathf.Clamp01(1 - body.drag * Time.deltaTime);
                if (body.velocity.magnitude < 0.01f) body.velocity = Vector3.zero;
            }
            Collider[] all = Colliders().ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                    if (all[i].bounds.Intersects(all[j].bounds)) now.Add((all[i], all[j]));
            foreach (var (a, b) in now.Where(p => !touching.Contains(p)).ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a, "OnTriggerEnter", b);
                    Send(b, "OnTriggerEnter", a);
                }
                else if (HasBody(a) || HasBody(b))
                {
                    Send(a, "OnCollisionEnter", new Collision { collider = b });
                    Send(b, "OnCollisionEnter", new Collision { collider = a });
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        static bool HasBody(Collider c) => c.GetComponent<Rigidbody>() != null || c.transform.parent?.GetComponent<Rigidbody>() != null;

        static void Send(Collider to, string message, object arg)
        {
            foreach (MonoBehaviour b in to.gameObject.GetComponents<MonoBehaviour>())
                if (to.gameObject.activeInHierarchy) b.Send(message, arg);
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Colliders().Where(c => c.bounds.SqrDistance(position) <= radius * radius).ToArray();

        /// <summary>The nearest collider on the ray; one that holds the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            var ray = new Ray(origin, direction);
            hitInfo = default;
            float best = maxDistance;
            foreach (Collider c in Colliders())
                if (!c.bounds.Contains(origin) && c.bounds.Cross(ray, out float enter, out _) && enter >= 0 && enter <= best)
                {
                    best = enter;
                    hitInfo = new RaycastHit { collider = c, distance = enter };
                }
            return hitInfo.collider != null;
        }

        /// <summary>Every collider that a sphere of that radius touches on its way along the ray.</summary>
        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance)
        {
            var hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
            {
                Bounds b = c.bounds;
                b.size += new Vector3(2, 2, 2) * radius;
                if (b.Cross(ray, out float enter, out float exit) && exit >= 0 && enter <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = Math.Max(0, enter) });
            }
            return hits.ToArray();
        }
    }
}
