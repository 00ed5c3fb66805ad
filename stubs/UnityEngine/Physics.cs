// Stand-in for the engine's physics: colliders are axis-aligned boxes at their objects' positions,
// moved only by the scripts; nothing is simulated and nothing blocks.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public override Bounds bounds { get { return new Bounds(transform.position + center, size); } }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float height = 2, radius = 0.5f;
        public override Bounds bounds { get { return new Bounds(transform.position + center, new Vector3(radius * 2, height, radius * 2)); } }

        // Moves, then tells its own scripts of each solid collider it overlaps.
        public void Move(Vector3 motion)
        {
            transform.position += motion;
            foreach (Collider other in Object.FindObjectsOfType<Collider>())
                if (!ReferenceEquals(other, this) && !other.isTrigger && other.bounds.Intersects(bounds))
                    EngineHost.SendAll(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = other });
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider;
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
    }

    public static class Physics
    {
        // True when the ray meets a solid collider within maxDistance, not counting one that holds
        // the ray's start.
        public static bool Raycast(Ray ray, float maxDistance)
        {
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                Bounds b = c.bounds;
                if (c.isTrigger || b.Contains(ray.origin)) continue;
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i];
                    if (System.Math.Abs(d) < 1e-6f)
                    {
                        if (o < b.min[i] || o > b.max[i]) far = -1;
                        continue;
                    }
                    float t1 = (b.min[i] - o) / d, t2 = (b.max[i] - o) / d;
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near <= far) return true;
            }
            return false;
        }
    }
}
