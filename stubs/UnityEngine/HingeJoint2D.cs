// Stand-in for Unity's HingeJoint2D.
namespace UnityEngine
{
    public class HingeJoint2D : AnchoredJoint2D
    {
        public bool useMotor;
        public JointMotor2D motor;
    }
}
