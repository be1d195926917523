/*
 * Drives a 2D physics car that needs no player input. Start sets the body's centre of mass, both
 * suspension angles and the rear wheel motor. Each physics step then writes speed and front-tire
 * spin to AiCarInfo and pushes the car. On the ground it pushes right with a constant force; when
 * any airborne flag is set it picks a torque from which wheels are off the ground and the body
 * angle. No force or torque is applied while GameManager reports pause or death.
 */
using UnityEngine;

public class AiCar : MonoBehaviour
{
    #region Singleton

    private static AiCar _instance;

    public static AiCar instance
    {
        get
        {
            if (_instance == null)
            {

                _instance = FindObjectOfType<AiCar>();
            }

            return _instance;
        }
    }

    #endregion

    public Transform centerOfMass;
    private Transform carTransform;

    private float airingAngle;

    private JointSuspension2D frontSuspension;
    private JointSuspension2D rearSuspension;

    private Rigidbody2D myRigidBody2D;
    private Rigidbody2D tireRigidBody2D;

    private WheelJoint2D[] wheelJoints;

    private JointMotor2D motorBack;
    private JointMotor2D motorFront;

    private float angle;

    private float Direction = 1;
    private float force = 150f;

    void Start()
    {
        myRigidBody2D = GetComponent<Rigidbody2D>();
        // The front tire is found by path under the parent, so that hierarchy must contain
        // "Base/Front Tire" with a Rigidbody2D.
        tireRigidBody2D = transform.parent.FindChild("Base/Front Tire").GetComponent<Rigidbody2D>();

        this.GetComponent<Rigidbody2D>().centerOfMass = centerOfMass.transform.localPosition;
        myRigidBody2D.centerOfMass = centerOfMass.transform.localPosition;
        wheelJoints = this.gameObject.GetComponents<WheelJoint2D>();

        carTransform = this.transform;

        // Index 0 is treated as the front joint and 1 as the rear, so two WheelJoint2D components
        // are required. JointSuspension2D is a struct, which is why the edited copies are assigned
        // back below.
        frontSuspension = wheelJoints[0].suspension;
        rearSuspension = wheelJoints[1].suspension;

        frontSuspension.angle = 90;
        rearSuspension.angle = 90;

        wheelJoints[0].suspension = frontSuspension;
        wheelJoints[1].suspension = rearSuspension;

        motorFront = wheelJoints[0].motor;
        motorBack = wheelJoints[1].motor;

        // Only the rear motor is changed and written back.
        motorBack.motorSpeed = 100f;
        wheelJoints[1].motor = motorBack;

        AiCarInfo.MaxRPM = 500f;
        AiCarInfo.MaxSpeed = 1000f;

    }

    void FixedUpdate()
    {
        // eulerAngles.z runs 0 to 360, so a clockwise tilt shows up near 360 and misses the 30 to
        // 100 window below.
        angle = carTransform.eulerAngles.z;
        AiCarInfo.RPM = tireRigidBody2D.angularVelocity;

        AiCarInfo.Speed = myRigidBody2D.velocity.magnitude;

        if (!GameManager.IsPaused && !GameManager.IsDead)
        {
            if (Direction != 0)
            {

                if (AiCarInfo.isAir || AiCarInfo.isRearAir || AiCarInfo.isFrontAir)
                {

                    //ump up = positiivinen x kiihdytyks
                    if (!AiCarInfo.isRearAir && AiCarInfo.isFrontAir)
                    {
                        // Front wheel up and rear wheel down gives torque opposite to horizontal
                        // speed; for example, vx = 10 gives -30.
                        myRigidBody2D.AddTorque(-(myRigidBody2D.velocity.x) * 3, ForceMode2D.Force);
                    }
                    //ump down = negatiivinen x kiihdytys
                    else if (AiCarInfo.isRearAir && !AiCarInfo.isFrontAir)
                    {

                        // Rear wheel up and front wheel down gives torque of 15 times vx; for
                        // example, vx = 10 gives 150.
                        myRigidBody2D.AddTorque((myRigidBody2D.velocity.x) * 15, ForceMode2D.Force);
                    }
                    else if (angle > 30 && angle < 100)
                    {

                        myRigidBody2D.AddTorque(-40f, ForceMode2D.Force);
                    }
                    else
                    {

                        myRigidBody2D.AddTorque(48, ForceMode2D.Force);
                    }
                }
                else
                {
                    // On the ground, a fixed force of 150 is added every step along with a tiny
                    // speed-scaled torque.
                    myRigidBody2D.AddForce(Vector2.right * force);

                    myRigidBody2D.AddTorque(myRigidBody2D.velocity.x * 0.001f, ForceMode2D.Force);
                }
            }
        }
    }
}
