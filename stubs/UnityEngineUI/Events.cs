// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent lists that call their listeners in order; not Unity.
// As in Unity, listeners added at run time are not copied by Instantiate: a copied event starts with none.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        sealed class Calls { internal UnityEventBase owner; internal readonly List<Delegate> list = new List<Delegate>(); }
        Calls calls;
        List<Delegate> Listeners => (calls != null && ReferenceEquals(calls.owner, this) ? calls : calls = new Calls { owner = this }).list;

        protected void Add(Delegate call) { if (call != null) Listeners.Add(call); }
        public void RemoveAllListeners() => Listeners.Clear();
        protected Delegate[] Snapshot() => Listeners.ToArray();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() { foreach (UnityAction c in Snapshot()) c(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Snapshot()) c(arg0); }
    }
}
