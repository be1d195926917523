// Stand-in for Unity's WheelJoint2D.
namespace UnityEngine
{
    public class WheelJoint2D : AnchoredJoint2D
    {
        /// <summary>
        /// Plain fields in this stub; in Unity, useMotor, motor and suspension are properties of
        /// the physics joint.
        /// </summary>
        public bool useMotor;
        public JointMotor2D motor;
        public JointSuspension2D suspension;
    }
}
