// A stand-in for the Unity engine: the transform hierarchy, where children move and turn with their parent.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        private readonly List<Transform> cocuklar = new List<Transform>();

        /// <summary>
        /// Here parent can be changed only through SetParent, while Unity's Transform.parent also
        /// has a public setter.
        /// </summary>
        public Transform parent { get; private set; }
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 position
        {
            // This stub has no scale: a parent's position and rotation place the child, whereas in
            // Unity the parent's scale also stretches the child's world position.
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 right => rotation * Vector3.right;
        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => cocuklar.Count;
        public Transform GetChild(int index) => cocuklar[index];

        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);

        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float yatay = Mathf.Sqrt(d.x * d.x + d.z * d.z);
            rotation = Quaternion.Euler(-System.MathF.Atan2(d.y, yatay) * Mathf.Rad2Deg, System.MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0f);
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 konum = position;
            Quaternion donus = rotation;
            parent?.cocuklar.Remove(this);
            parent = p;
            p?.cocuklar.Add(this);
            if (worldPositionStays)
            {
                position = konum;
                rotation = donus;
            }
        }

        internal Transform RecteCevir()
        {
            RectTransform r = new RectTransform { localPosition = localPosition, localRotation = localRotation };
            gameObject.TransformDegistir(this, r);
            r.parent = parent;
            if (parent != null) parent.cocuklar[parent.cocuklar.IndexOf(this)] = r;
            foreach (Transform c in cocuklar)
            {
                c.parent = r;
                r.cocuklar.Add(c);
            }
            return r;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 sizeDelta { get; set; }
    }
}
