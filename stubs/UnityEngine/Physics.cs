// Stand-in for Unity's physics and cameras (not Unity itself): axis-aligned box colliders, rays,
// spheres, a character controller that stands on what is below it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        internal abstract (Vector3 min, Vector3 max) Bounds();

        /// <summary>
        /// Bounds follow position and scale but not rotation, so a rotated box stays axis-aligned
        /// in this stub, unlike Unity's BoxCollider, which turns with its transform.
        /// </summary>
        internal (Vector3 min, Vector3 max) Box(Vector3 center, Vector3 size)
        {
            Vector3 s = transform.lossyScale, c = transform.position + Vector3.Scale(center, s);
            var half = Vector3.Scale(size, s) / 2;
            half = new Vector3(MathF.Abs(half.x), MathF.Abs(half.y), MathF.Abs(half.z));
            return (c - half, c + half);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override (Vector3 min, Vector3 max) Bounds() => Box(center, size);
    }

    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        public bool isGrounded { get; private set; }
        /// <summary>
        /// This is a box around the controller, where Unity uses a capsule.
        /// </summary>
        internal override (Vector3 min, Vector3 max) Bounds() => Box(Vector3.zero, new Vector3(2 * radius, height, 2 * radius));

        // Moves, and stops on the highest surface below that the move reaches.
        public CollisionFlags Move(Vector3 motion)
        {
            var p = transform.position;
            float foot = p.y - height / 2;
            p += motion;
            isGrounded = false;
            foreach (var c in Physics.Colliders(-1))
            {
                var (min, max) = c.Bounds();
                if (c != this && max.y <= foot + 0.01f && p.y - height / 2 <= max.y + 0.01f
                    && p.x > min.x - radius && p.x < max.x + radius && p.z > min.z - radius && p.z < max.z + radius)
                {
                    p.y = isGrounded ? MathF.Max(p.y, max.y + height / 2) : max.y + height / 2;
                    isGrounded = true;
                }
            }
            transform.position = p;
            // The stub returns only Below or None and checks neither sides nor ceiling, so the
            // controller passes through walls. Unity's Move stops at those and reports Sides and
            // Above.
            return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
        }
    }

    public static class Physics
    {
        internal static IEnumerable<Collider> Colliders(int layerMask) =>
            Engine.Live().Where(g => (layerMask >> g.layer & 1) != 0).SelectMany(g => g.components.OfType<Collider>());

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity, -1);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, -1);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, float.PositiveInfinity, -1);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(origin, direction, out _, maxDistance, layerMask);

        // The nearest collider that the ray enters within maxDistance; one that holds the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var d = direction.normalized;
            foreach (var c in Colliders(layerMask))
            {
                var (min, max) = c.Bounds();
                float enter = 0, exit = Math.Min(maxDistance, hitInfo.collider is null ? float.MaxValue : hitInfo.distance);
                int axis = -1;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    if (d[i] == 0)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) exit = -1;
                        continue;
                    }
                    float t1 = (min[i] - origin[i]) / d[i], t2 = (max[i] - origin[i]) / d[i];
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > enter) (enter, axis) = (t1, i);
                    exit = Math.Min(exit, t2);
                }
                if (axis < 0 || enter > exit) continue;
                var normal = Vector3.zero;
                normal.x = axis == 0 ? -Math.Sign(d.x) : 0;
                normal.y = axis == 1 ? -Math.Sign(d.y) : 0;
                normal.z = axis == 2 ? -Math.Sign(d.z) : 0;
                hitInfo = new RaycastHit { point = origin + d * enter, normal = normal, distance = enter, collider = c };
            }
            return hitInfo.collider is not null;
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask) => Colliders(layerMask).Any(c =>
        {
            var (min, max) = c.Bounds();
            var nearest = new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
            return Vector3.Distance(nearest, position) <= radius;
        });
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        public Ray ViewportPointToRay(Vector3 pos)
        {
            float t = MathF.Tan(fieldOfView * MathF.PI / 360);
            var local = new Vector3((pos.x - 0.5f) * 2 * t * Screen.width / Screen.height, (pos.y - 0.5f) * 2 * t, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        public Ray ScreenPointToRay(Vector3 pos) => ViewportPointToRay(new Vector3(pos.x / Screen.width, pos.y / Screen.height, 0));
    }
}
