// Stand-in for Unity's JointSuspension2D.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct JointSuspension2D
    {
        public float dampingRatio;
        public float frequency;
        public float angle;
    }
}
