// Stands in for the Unity engine (not rebuilt): boxes for colliders, rays against them, and no
// collision response.
using System;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center;
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        /// <summary>
        /// Ignores rotation and scale, which Unity applies to the box.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.position + center, size);
    }

    public class CharacterController : Collider
    {
        public float height = 2, radius = 0.5f;
        public override Bounds bounds => new Bounds(transform.position + center, new Vector3(radius * 2, height, radius * 2));

        /// <summary>
        /// Passes through other colliders, where Unity's Move stops or slides against them.
        /// </summary>
        public void Move(Vector3 motion) => transform.position += motion;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity;

        /// <summary>
        /// Adds the force to velocity as is; Unity's default ForceMode.Force divides it by mass and
        /// spreads it over the physics step.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public static class Physics
    {
        /// <summary>
        /// The nearest box of an active object along the ray within maxDistance, triggers included;
        /// a box that holds the ray's start is not hit.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            float length = direction.magnitude, nearest = maxDistance;
            if (length == 0)
            {
                return false;
            }
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                Bounds b = c.bounds;
                if (Overlap(b, new Bounds(origin, Vector3.zero)))
                {
                    continue;
                }
                float enter = 0, exit = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = origin[axis], d = direction[axis] / length;
                    if (d == 0)
                    {
                        exit = o < b.min[axis] || o > b.max[axis] ? -1 : exit;
                        continue;
                    }
                    float t1 = (b.min[axis] - o) / d, t2 = (b.max[axis] - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter <= exit && enter <= nearest)
                {
                    nearest = enter;
                    hit.collider = c;
                }
            }
            return hit.collider != null;
        }

        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity);

        internal static bool Overlap(Bounds a, Bounds b)
        {
            for (int axis = 0; axis < 3; axis++)
            {
                if (a.min[axis] > b.max[axis] || b.min[axis] > a.max[axis])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
