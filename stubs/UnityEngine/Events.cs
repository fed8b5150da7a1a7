// Stand-in for the Unity engine: UnityEngine.Events (UnityAction, UnityEvent).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Listeners added at run time are not part of a copy: Instantiate gives the clone a fresh, empty event
    // (Object.Instantiate calls CloneEmpty for every UnityEventBase field it copies).
    public abstract class UnityEventBase
    {
        internal abstract UnityEventBase CloneEmpty();
        // A throwing listener is logged and the others still run.
        protected static void Call(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new List<UnityAction>();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke() { foreach (var c in calls.ToArray()) Call(() => c()); }
        internal override UnityEventBase CloneEmpty() => (UnityEventBase)Activator.CreateInstance(GetType());
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (var c in calls.ToArray()) Call(() => c(arg0)); }
        internal override UnityEventBase CloneEmpty() => (UnityEventBase)Activator.CreateInstance(GetType());
    }
}
