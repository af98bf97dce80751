/*
 * Stand-in for the engine's physics and camera: box colliders, rays from a perspective camera,
 * triggers and a character controller that moves by what it is told, with no other physics.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A box of the given size around its object's position.</summary>
    public class Collider : Component
    {
        public Vector3 size = Vector3.one;
        public bool isTrigger;

        internal bool Hit(Ray ray, out float distance)
        {
            Vector3 c = transform.position;
            float[] o = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] h = { size.x / 2, size.y / 2, size.z / 2 };
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (d[i] == 0)
                {
                    far = Math.Abs(o[i]) > h[i] ? -1 : far;
                    continue;
                }
                float a = (-h[i] - o[i]) / d[i], b = (h[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(a, b));
                far = Math.Min(far, Math.Max(a, b));
            }
            distance = near;
            return near <= far;
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) * 2 <= size.x + other.size.x && Math.Abs(a.y - b.y) * 2 <= size.y + other.size.y
                && Math.Abs(a.z - b.z) * 2 <= size.z + other.size.z;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Active() => Application.components.OfType<Collider>().Where(c => c.gameObject.activeInHierarchy).ToList();

        /// <summary>The nearest collider on an active object that the ray hits.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            float best = float.MaxValue;
            hitInfo = default;
            foreach (Collider c in Active())
            {
                if (c.Hit(ray, out float distance) && distance < best)
                {
                    best = distance;
                    hitInfo.collider = c;
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>Sends OnTriggerEnter to a trigger's object when another collider starts to overlap it.</summary>
        internal static void Step()
        {
            List<Collider> active = Active();
            foreach (Collider trigger in active.Where(c => c.isTrigger))
            {
                foreach (Collider other in active.Where(c => c != trigger))
                {
                    if (!trigger.Overlaps(other))
                    {
                        touching.Remove((trigger, other));
                    }
                    else if (touching.Add((trigger, other)))
                    {
                        foreach (Component c in trigger.gameObject.components.ToList())
                        {
                            Application.Call(c, "OnTriggerEnter", other);
                        }
                    }
                }
            }
        }
    }

    /// <summary>Not a collider here: Move moves its object by the motion.</summary>
    public class CharacterController : Component
    {
        public void Move(Vector3 motion)
        {
            transform.position = transform.position + motion;
        }
    }

    /// <summary>A perspective camera looking along its transform's forward axis.</summary>
    public class Camera : Component
    {
        const float fieldOfView = 60;

        public static Camera main => (Camera)FindObjectOfType(typeof(Camera));

        static float Tan => MathF.Tan(fieldOfView * MathF.PI / 360f);
        static float Aspect => (float)Screen.width / Screen.height;

        public Ray ScreenPointToRay(Vector3 position)
        {
            float x = (position.x / Screen.width * 2 - 1) * Tan * Aspect, y = (position.y / Screen.height * 2 - 1) * Tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1));
        }

        /// <summary>Pixels from the bottom left, and the depth in front of the camera as z.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((l.x / l.z / Tan / Aspect + 1) / 2 * Screen.width, (l.y / l.z / Tan + 1) / 2 * Screen.height, l.z);
        }
    }
}
