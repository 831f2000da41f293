// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    [Serializable]
    public abstract class UnityEventBase
    {
        // runtime listeners belong to the object that added them: a copy (Instantiate) starts without them
        [NonSerialized] internal List<Delegate> calls = new List<Delegate>();
        internal List<Delegate> Calls => calls ??= new List<Delegate>();
        internal void Add(Delegate d) { if (d != null) Calls.Add(d); }
        internal void Remove(Delegate d) { int i = Calls.LastIndexOf(d); if (i >= 0) Calls.RemoveAt(i); }
        public void RemoveAllListeners() => Calls.Clear();
        /// <summary>
        /// Always 0 in this stub, which keeps no persistent (Inspector-set) listeners; Unity counts
        /// the persistent listeners set up on the event.
        /// </summary>
        public int GetPersistentEventCount() => 0;
        internal void Each<T>(Action<T> call) where T : Delegate
        {
            foreach (var d in Calls.ToArray()) call((T)d);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() => Each<UnityAction>(a => a());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) => Each<UnityAction<T0>>(a => a(arg0));
    }

    [Serializable]
    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => Add(call);
        public void RemoveListener(UnityAction<T0, T1> call) => Remove(call);
        public void Invoke(T0 arg0, T1 arg1) => Each<UnityAction<T0, T1>>(a => a(arg0, arg1));
    }
}
