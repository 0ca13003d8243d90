// A stand-in for the Unity engine: UnityEvent and its listeners.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        private readonly List<UnityAction> dinleyiciler = new List<UnityAction>();

        public void AddListener(UnityAction call) => dinleyiciler.Add(call);
        public void Invoke() { foreach (UnityAction a in dinleyiciler.ToArray()) a(); }
    }

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> dinleyiciler = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => dinleyiciler.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in dinleyiciler.ToArray()) a(arg0); }
    }
}
