// Stand-in for Unity's JointMotor2D.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct JointMotor2D
    {
        public float motorSpeed;
    }
}
