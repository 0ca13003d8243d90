// A stand-in for the Unity engine: the small physics that the scripts need. Bodies move by their velocity,
// fall, land on top of what they were above and slow down on it; colliders are axis-aligned boxes.
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public sealed class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool freezeRotation { get; set; }
        public Vector3 linearVelocity { get; set; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // The velocity changes at once, scaled by the host's frame time. Unity instead gathers
            // forces and applies them in its next physics step, using the fixed time step.
            linearVelocity += mode switch
            {
                ForceMode.Force => force * (Host.FrameTime / mass),
                ForceMode.Acceleration => force * Host.FrameTime,
                ForceMode.Impulse => force / mass,
                _ => force,
            };
        }
    }

    public class Collider : Component
    {
        public bool isTrigger { get; set; }
        public bool enabled { get; set; } = true;

        internal bool Etkin => enabled && gameObject.activeInHierarchy;
        internal virtual Vector3 Min => transform.position;
        internal virtual Vector3 Max => transform.position;

        internal bool Kesisir(Collider o) =>
            Min.x < o.Max.x && o.Min.x < Max.x && Min.y < o.Max.y && o.Min.y < Max.y && Min.z < o.Max.z && o.Min.z < Max.z;

        public Vector3 ClosestPoint(Vector3 position) => new Vector3(
            Mathf.Clamp(position.x, Min.x, Max.x), Mathf.Clamp(position.y, Min.y, Max.y), Mathf.Clamp(position.z, Min.z, Max.z));
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = new Vector3(1f, 1f, 1f);

        internal override Vector3 Min => transform.position + center - size / 2f;
        internal override Vector3 Max => transform.position + center + size / 2f;
    }

    /// <summary>
    /// It keeps the base collider's point-sized box at the transform's position, so it has no size,
    /// unlike Unity's capsule with a height and a radius.
    /// </summary>
    public sealed class CharacterController : Collider
    {
    }

    public static class Physics
    {
        public const float Gravity = -9.81f;
        private const float Surtunme = 0.6f;

        /// <summary>
        /// Triggers are always left out here. Unity hits triggers by default unless the query
        /// settings say otherwise.
        /// </summary>
        public static bool CheckSphere(Vector3 position, float radius, int layerMask) =>
            Katilar().Any(c => (layerMask & (1 << c.gameObject.layer)) != 0 &&
                               Vector3.Distance(c.ClosestPoint(position), position) <= radius);

        private static System.Collections.Generic.IEnumerable<Collider> Katilar() =>
            Host.objects.SelectMany(g => g.components).OfType<Collider>().Where(c => c.Etkin && !c.isTrigger);

        internal static void Adim(float dt)
        {
            foreach (Rigidbody rb in Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Rigidbody>().ToList())
            {
                if (rb.useGravity) rb.linearVelocity += new Vector3(0f, Gravity * dt, 0f);
                Collider govde = rb.GetComponent<Collider>();
                float oncekiAlt = govde != null ? govde.Min.y : rb.transform.position.y;
                rb.transform.position += rb.linearVelocity * dt;
                if (govde == null || rb.linearVelocity.y > 0f) continue;

                // It lands on the highest top that it was above before this step.
                Collider zemin = Katilar().Where(c => c.gameObject != rb.gameObject && oncekiAlt >= c.Max.y - 1e-4f &&
                        govde.Min.y < c.Max.y && govde.Min.x < c.Max.x && c.Min.x < govde.Max.x &&
                        govde.Min.z < c.Max.z && c.Min.z < govde.Max.z)
                    .OrderByDescending(c => c.Max.y).FirstOrDefault();
                if (zemin == null) continue;
                rb.transform.position += new Vector3(0f, zemin.Max.y - govde.Min.y, 0f);
                Vector3 v = rb.linearVelocity;
                float yatay = Mathf.Sqrt(v.x * v.x + v.z * v.z);
                float kalan = yatay > 0f ? Mathf.Max(0f, yatay - Surtunme * -Gravity * dt) / yatay : 0f;
                rb.linearVelocity = new Vector3(v.x * kalan, 0f, v.z * kalan);
            }
        }
    }
}
