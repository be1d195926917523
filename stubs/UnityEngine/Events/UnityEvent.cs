// Stand-in for Unity's UnityEvent: the calls wired in the scene (persistent, target and method) and the listeners added at run time.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        public List<Object> PersistentTargets = new List<Object>();
        public List<string> PersistentMethods = new List<string>();
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();

        // The host's side: a call wired in the scene, as Unity's inspector would.
        public void AddPersistentListener(Object target, string methodName)
        {
            PersistentTargets.Add(target);
            PersistentMethods.Add(methodName);
        }

        public int GetPersistentEventCount()
        {
            return PersistentTargets.Count;
        }

        public Object GetPersistentTarget(int index)
        {
            return PersistentTargets[index];
        }

        public void AddListener(UnityAction call)
        {
            listeners.Add(call);
        }

        public void RemoveListener(UnityAction call)
        {
            listeners.Remove(call);
        }

        public void Invoke()
        {
            for (int i = 0; i < PersistentTargets.Count; i++)
            {
                Component target = PersistentTargets[i] as Component;
                if (target != null)
                    Engine.Call(target, PersistentMethods[i], null, false);
            }
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}
