// A stand-in for the Unity engine: objects, game objects and components, as the scripts use them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Only a null reference tests false here, where Unity also gives false for a destroyed
        /// object.
        /// </summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null);

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Host.objects)
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components) if (c is T t) return t;
            }
            return null;
        }

        public override string ToString() => name;
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool aktif = true;

        public Transform transform { get; private set; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        /// <summary>
        /// Every object reports the same fixed scene name, whatever scene it was made for.
        /// </summary>
        public Scene scene => new Scene { name = "MarsSahne" };

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Ekle(transform);
            Host.objects.Add(this);
        }

        public bool activeSelf => aktif;
        public bool activeInHierarchy => aktif && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (aktif == value) return;
            bool onceki = activeInHierarchy;
            aktif = value;
            if (onceki != activeInHierarchy) Host.Degisti(this, activeInHierarchy);
        }

        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component, new()
        {
            foreach (RequireComponent r in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (r.type == typeof(RectTransform) && !(transform is RectTransform)) transform = transform.RecteCevir();
                else if (r.type != typeof(RectTransform) && GetComponent(r.type) == null) Ekle((Component)Activator.CreateInstance(r.type));
            }
            T c = new T();
            Ekle(c);
            if (Host.loaded && activeInHierarchy && c is MonoBehaviour m) Host.Uyandir(m);
            return c;
        }

        private void Ekle(Component c)
        {
            c.gameObject = this;
            if (c is Transform) components.Insert(0, c);
            else components.Add(c);
        }

        internal void TransformDegistir(Transform eski, Transform yeni)
        {
            components[components.IndexOf(eski)] = yeni;
            yeni.gameObject = this;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public void SendMessage(string methodName) => Host.Mesaj(this, methodName, null);
        public void SendMessage(string methodName, object value) => Host.Mesaj(this, methodName, value);

        /// <summary>
        /// A tag that no active object has gives null. Unity does the same for a tag that is
        /// defined, but throws for a tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Host.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        private GameObject sahip;

        public GameObject gameObject
        {
            get => sahip;
            internal set { sahip = value; name = value.name; }
        }

        public Transform transform => gameObject.transform;
        public bool CompareTag(string t) => gameObject.CompareTag(t);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public void SendMessage(string methodName) => gameObject.SendMessage(methodName);
    }

    public class Behaviour : Component
    {
        private bool acik = true;

        public bool enabled
        {
            get => acik;
            set
            {
                if (acik == value) return;
                acik = value;
                if (value && this is MonoBehaviour m && m.uyandi && gameObject.activeInHierarchy) Host.Cagir(m, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool uyandi;
        internal bool basladi;

        public Coroutine StartCoroutine(System.Collections.IEnumerator routine) => Host.Baslat(this, routine);
        public void StopAllCoroutines() => Host.Durdur(this);
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour sahip;
        internal System.Collections.IEnumerator govde;
        internal int kare;
        internal double zaman;
        internal bool bitti;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float saniye;
        public WaitForSeconds(float seconds) { saniye = seconds; }
    }

    public static class Resources
    {
        /// <summary>
        /// Only components on game objects are searched, so game objects, materials and other
        /// assets are never returned, unlike Unity.
        /// </summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object =>
            Host.objects.SelectMany(g => g.components).OfType<T>().ToArray();
    }
}
