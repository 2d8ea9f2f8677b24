/*
 * Stand-in for UnityEngine.Events: UnityEvent with its runtime listeners (AddListener) and its
 * persistent ones, which a scene wires as the inspector does (a target object and a method name);
 * only the persistent ones are serialized, so a copy made by Instantiate keeps them.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    internal class PersistentCall
    {
        public Object target;
        public string methodName;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] private List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        private List<Delegate> m_Calls = new List<Delegate>();

        // For the host: the inspector's wiring of a public method of target, called with the
        // event's arguments when it takes them, or with none.
        public void AddPersistentListener(Object target, string methodName)
        {
            PersistentCall call = new PersistentCall();
            call.target = target;
            call.methodName = methodName;
            m_PersistentCalls.Add(call);
        }

        protected void AddCall(Delegate call)
        {
            m_Calls.Add(call);
        }

        // Calls the persistent listeners, then gives back the runtime ones for the caller to call.
        protected Delegate[] InvokePersistent(params object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.target == null)
                {
                    continue;
                }
                foreach (MethodInfo method in call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
                {
                    int count = method.GetParameters().Length;
                    if (method.Name == call.methodName && (count == 0 || count == args.Length))
                    {
                        method.Invoke(call.target, count == 0 ? null : args);
                        break;
                    }
                }
            }
            return m_Calls.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in InvokePersistent())
            {
                call();
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in InvokePersistent(arg0))
            {
                call(arg0);
            }
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call)
        {
            AddCall(call);
        }

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (UnityAction<T0, T1> call in InvokePersistent(arg0, arg1))
            {
                call(arg0, arg1);
            }
        }
    }
}
