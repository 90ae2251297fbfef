// Stand-in for the Unity engine: plain physics with axis-aligned boxes (rotation ignored), gravity and push-out.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's Collider, this one has no enabled flag, so it stops counting only when its
    /// object is inactive or destroyed.
    /// </summary>
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;

        internal virtual Vector3 Size
        {
            get { return Vector3.zero; }
        }

        internal Vector3 Min
        {
            get { return transform.position + center - Size * 0.5f; }
        }

        internal Vector3 Max
        {
            get { return transform.position + center + Size * 0.5f; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override Vector3 Size
        {
            get { return size; }
        }
    }

    // A box twice the radius wide and deep and height tall.
    public class CapsuleCollider : Collider
    {
        public float height = 2;
        public float radius = 0.5f;

        internal override Vector3 Size
        {
            get { return new Vector3(2 * radius, height, 2 * radius); }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        internal HashSet<Collider> contacts = new HashSet<Collider>();
        internal HashSet<Collider> triggers = new HashSet<Collider>();
    }

    public class Collision
    {
        public Collider collider;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = System.Numerics.Vector3.Normalize(direction);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        const float Gravity = -9.81f;
        const float Skin = 1e-4f;

        // A collider counts only while its object is active; destroyed ones have left the hierarchy.
        static Collider[] Colliders()
        {
            return Engine.Hierarchy().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).ToArray();
        }

        static float[] Overlap(Collider a, Collider b)
        {
            Vector3 aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
            return new[] { Math.Min(aMax.x - bMin.x, bMax.x - aMin.x), Math.Min(aMax.y - bMin.y, bMax.y - aMin.y), Math.Min(aMax.z - bMin.z, bMax.z - aMin.z) };
        }

        // Each rigidbody falls and moves by its velocity, is pushed out of the solid colliders along the shallowest axis, then gets its collision and trigger messages.
        internal static void Simulate()
        {
            Collider[] all = Colliders();
            foreach (Rigidbody body in Engine.Hierarchy().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null).ToArray())
            {
                // Gravity always applies: this Rigidbody has no useGravity or isKinematic, unlike
                // Unity's, where either one keeps a body from falling.
                body.velocity.y += Gravity * Time.deltaTime;
                body.transform.position += body.velocity * Time.deltaTime;
                Collider[] own = all.Where(c => c.gameObject == body.gameObject).ToArray();
                var contacts = new HashSet<Collider>();
                var triggers = new HashSet<Collider>();
                foreach (Collider c in own)
                {
                    foreach (Collider other in all.Where(o => !o.isTrigger && o.gameObject != body.gameObject))
                    {
                        float[] depth = Overlap(c, other);
                        if (depth.Min() <= 0)
                        {
                            continue;
                        }
                        int axis = Array.IndexOf(depth, depth.Min());
                        Vector3 position = body.transform.position;
                        position[axis] += c.Min[axis] + c.Max[axis] < other.Min[axis] + other.Max[axis] ? -depth[axis] : depth[axis];
                        body.transform.position = position;
                        body.velocity[axis] = 0;
                        contacts.Add(other);
                    }
                    triggers.UnionWith(all.Where(o => o.isTrigger && o.gameObject != body.gameObject && Overlap(c, o).Min() > Skin));
                }
                Notify(body, body.contacts, contacts, "OnCollisionEnter", "OnCollisionExit", o => new Collision { collider = o }, o => new Collision { collider = own[0] });
                Notify(body, body.triggers, triggers, "OnTriggerEnter", "OnTriggerExit", o => o, o => own[0]);
                body.contacts = contacts;
                body.triggers = triggers;
            }
        }

        // Sent to both objects when a contact begins or ends.
        static void Notify(Rigidbody body, HashSet<Collider> before, HashSet<Collider> now, string enter, string exit, Func<Collider, object> toBody, Func<Collider, object> toOther)
        {
            foreach (Collider o in now.Except(before))
            {
                Engine.SendToObject(body.gameObject, enter, toBody(o));
                Engine.SendToObject(o.gameObject, enter, toOther(o));
            }
            foreach (Collider o in before.Except(now).Where(o => !o.destroyed))
            {
                Engine.SendToObject(body.gameObject, exit, toBody(o));
                Engine.SendToObject(o.gameObject, exit, toOther(o));
            }
        }

        // The nearest hit within the distance among the mask's layers; a collider that holds the origin is not hit, nor one the ray only grazes.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            foreach (Collider c in Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0))
            {
                Vector3 min = c.Min, max = c.Max;
                float enter = 0, leave = maxDistance;
                bool inside = true;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = ray.origin[axis], d = ray.direction[axis];
                    inside &= o > min[axis] && o < max[axis];
                    if (d == 0)
                    {
                        enter = o <= min[axis] || o >= max[axis] ? float.PositiveInfinity : enter;
                        continue;
                    }
                    enter = Math.Max(enter, Math.Min((min[axis] - o) / d, (max[axis] - o) / d));
                    leave = Math.Min(leave, Math.Max((min[axis] - o) / d, (max[axis] - o) / d));
                }
                if (!inside && enter <= leave && (hitInfo.collider == null || enter < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { collider = c, distance = enter, point = ray.origin + ray.direction * enter };
                }
            }
            return hitInfo.collider != null;
        }

        // The colliders of the mask's layers within the radius.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && Vector3.Distance(position, Clamp(position, c.Min, c.Max)) <= radius).ToArray();
        }

        static Vector3 Clamp(Vector3 p, Vector3 min, Vector3 max)
        {
            return new Vector3(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y), Math.Clamp(p.z, min.z, max.z));
        }
    }
}
