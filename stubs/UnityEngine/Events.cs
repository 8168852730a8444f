// Stand-in for the engine (UnityEngine.Events): UnityEvent with runtime listeners and inspector (persistent) calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        // Inspector calls: a public no-argument method on a target object; copied (and remapped) by Instantiate.
        internal List<(Object target, string method)> persistent = new();

        internal void AddPersistent(Object target, string method)
        {
            if (target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes) == null)
                throw new MissingMethodException(target.GetType().Name, method);
            persistent.Add((target, method));
        }

        internal UnityEventBase CloneWith(Func<Object, Object> remap)
        {
            var e = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var (t, m) in persistent) e.persistent.Add((remap(t), m));
            return e;
        }

        protected void InvokePersistent()
        {
            foreach (var (t, m) in persistent.ToArray())
                if (t != null) t.GetType().GetMethod(m, BindingFlags.Public | BindingFlags.Instance, Type.EmptyTypes)
                    .Invoke(t, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> calls = new();
        public void AddListener(UnityAction call) => calls.Add(call);
        public void Invoke()
        {
            InvokePersistent();
            foreach (var c in calls.ToArray()) c();
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        readonly List<UnityAction<T0>> calls = new();
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0)
        {
            InvokePersistent();
            foreach (var c in calls.ToArray()) c(arg0);
        }
    }
}
