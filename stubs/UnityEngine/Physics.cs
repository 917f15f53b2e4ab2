// Stand-in for the Unity engine: rigid bodies and colliders hold their settings only; no physics
// runs. Physics.Raycast tests enabled BoxColliders taken as boxes on the world axes.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class MeshCollider : Collider
    {
    }

    public class WheelCollider : Collider
    {
        public float motorTorque, brakeTorque, steerAngle;
        public float radius = 0.5f;
    }

    public struct WheelHit
    {
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
    }

    public static class Physics
    {
        /// <summary>The nearest box hit within maxDistance; a box holding the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            Vector3 dir = direction * (1f / direction.magnitude);
            bool found = false;
            foreach (BoxCollider box in EngineHost.SceneObjects.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<BoxCollider>()).Where(b => b.enabled))
            {
                // Unlike Unity, which sets center in the collider's local space and sizes the box
                // by world scale and rotation, this stub adds center unscaled to the position and
                // uses localScale, ignoring rotation and the parents' scale.
                Vector3 c = box.transform.position + box.center, s = box.transform.localScale;
                Vector3 half = new Vector3(box.size.x * s.x / 2, box.size.y * s.y / 2, box.size.z * s.z / 2);
                float near = float.NegativeInfinity, far = float.PositiveInfinity;
                if (!Slab(origin.x, dir.x, c.x - half.x, c.x + half.x, ref near, ref far)
                    || !Slab(origin.y, dir.y, c.y - half.y, c.y + half.y, ref near, ref far)
                    || !Slab(origin.z, dir.z, c.z - half.z, c.z + half.z, ref near, ref far)
                    || near < 0 || near > far || near > maxDistance || found && near >= hitInfo.distance)
                    continue;
                found = true;
                hitInfo = new RaycastHit { point = origin + dir * near, distance = near };
            }
            return found;
        }

        static bool Slab(float origin, float dir, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(dir) < 1e-6f) return origin >= min && origin <= max;
            float t1 = (min - origin) / dir, t2 = (max - origin) / dir;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return true;
        }
    }
}
