// Stand-in for Unity's Animator: the parameters the game sets, kept as values (no animation is played).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] public Dictionary<string, object> Parameters = new Dictionary<string, object>();
        [NonSerialized] public List<string> Triggers = new List<string>();

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
        }

        public void SetBool(string name, bool value)
        {
            Parameters[name] = value;
        }

        public void SetFloat(string name, float value)
        {
            Parameters[name] = value;
        }

        public bool GetBool(string name)
        {
            object v;
            return Parameters.TryGetValue(name, out v) && (bool)v;
        }
    }
}
