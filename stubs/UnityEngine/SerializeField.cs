// Stand-in for Unity's [SerializeField]: a private field kept with the object.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }
}
