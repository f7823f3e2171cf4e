// Stand-in for the Unity engine's physics and camera: sphere colliders, a plain rigidbody
// integration with mass 1, ray casts and a pinhole camera on a fixed screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A sphere of this radius around its object.</summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public Vector3 velocity;
        internal Vector3 force;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

        /// <summary>Acts on the next physics step.</summary>
        public void AddForce(Vector3 force) => this.force += force;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>Moves the rigidbodies, then calls OnTriggerEnter on both sides of each new overlap.</summary>
        internal static void Step()
        {
            foreach (Rigidbody body in Engine.Components<Rigidbody>())
            {
                if (body.useGravity) body.force += gravity;
                body.velocity += body.force * Time.deltaTime;
                body.position += body.velocity * Time.deltaTime;
                body.force = Vector3.zero;
            }
            List<Collider> colliders = Engine.Components<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (Vector3.Distance(a.transform.position, b.transform.position) > a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(m, "OnTriggerEnter", b);
                    foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Engine.Call(m, "OnTriggerEnter", a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        /// <summary>Finds the nearest collider in front of the ray's origin.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (Collider c in Engine.Components<Collider>())
            {
                Vector3 toCentre = c.transform.position - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction);
                float miss = toCentre.magnitude * toCentre.magnitude - along * along;
                if (miss > c.radius * c.radius) continue;
                float distance = along - (float)Math.Sqrt(c.radius * c.radius - miss);
                if (distance >= 0 && distance < hit.distance) hit = new RaycastHit { collider = c, distance = distance };
            }
            return hit.collider != null;
        }
    }

    /// <summary>A pinhole camera whose screen centre lies on its forward axis.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public int pixelWidth = 1280, pixelHeight = 720;

        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        float Scale => (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2) / (pixelHeight / 2f);

        public Ray ScreenPointToRay(Vector3 pixel) => new Ray(transform.position, transform.rotation *
            new Vector3((pixel.x - pixelWidth / 2f) * Scale, (pixel.y - pixelHeight / 2f) * Scale, 1));

        /// <summary>For a host: the pixel where a world point shows, z its depth.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(pixelWidth / 2f + p.x / p.z / Scale, pixelHeight / 2f + p.y / p.z / Scale, p.z);
        }
    }
}
