/*
 * Holds the car's front and rear WheelJoint2D and is reached through a lazily found static
 * instance. Callers choose a joint with the tag string "front_tire" or "rear_tire", and any other
 * tag does nothing. TranslateJointAnchor moves the chosen joint's connected anchor. DisableJoint
 * detaches a tire: it turns the joint off, unparents the wheel body, marks that tire dead in
 * CarInfo and asks CarInfo to recheck whether the motor is alive.
 */
using UnityEngine;

public class JointBreaker : MonoBehaviour {

    public WheelJoint2D FrontTireJoint;
    public WheelJoint2D RearTireJoint;

    private static JointBreaker _instance;
    public static JointBreaker instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<JointBreaker>();
            }

            return _instance;
        }
    }

    public void TranslateJointAnchor(Vector2 JointAnchor, string tireTag)
    {
        switch (tireTag)
        {
            case "front_tire":
                FrontTireJoint.connectedAnchor = JointAnchor;
                break;
            case "rear_tire":
                RearTireJoint.connectedAnchor = JointAnchor;
                break;
        } 
    }

    public void DisableJoint(string jointTag)
    {
        switch (jointTag)
        {
            case "front_tire":
                // The enabled check makes repeat calls do nothing, so each tire is reported lost
                // only once.
                if (FrontTireJoint.enabled)
                {
                    FrontTireJoint.enabled = false;
                    FrontTireJoint.connectedBody.transform.parent = null;
					CarInfo.FrontTireAlive = false;
					CarInfo.CheckIsMotorAlive ();
				}
                break;
            case "rear_tire":
                if (RearTireJoint.enabled)
                {
                    RearTireJoint.enabled = false;
                    RearTireJoint.connectedBody.transform.parent = null;
					CarInfo.RearTireAlive = false;
					CarInfo.CheckIsMotorAlive ();
				}
                break;
        }
    }
}
