// Stand-in for Unity's Rigidbody2D: velocities that forces and gravity change and that each fixed step moves the transform by.
using System;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public float mass = 1f;
        public float gravityScale = 1f;
        public float drag;
        public float angularDrag = 0.05f;
        public Vector2 velocity;
        public float angularVelocity;
        public bool isKinematic;
        public Vector2 centerOfMass;

        public Vector2 position
        {
            get { return transform.position; }
        }

        public float rotation
        {
            get { return transform.eulerAngles.z; }
        }

        public void AddForce(Vector2 force)
        {
            AddForce(force, ForceMode2D.Force);
        }

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            if (isKinematic)
                return;
            velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);
        }

        public void AddRelativeForce(Vector2 relativeForce)
        {
            AddRelativeForce(relativeForce, ForceMode2D.Force);
        }

        public void AddRelativeForce(Vector2 relativeForce, ForceMode2D mode)
        {
            AddForce(transform.rotation * (Vector3)relativeForce, mode);
        }

        public void AddTorque(float torque)
        {
            AddTorque(torque, ForceMode2D.Force);
        }

        public void AddTorque(float torque, ForceMode2D mode)
        {
            if (isKinematic)
                return;
            // This divides by mass, while Unity divides torque by the body's rotational inertia.
            angularVelocity += torque / mass * Mathf.Rad2Deg * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1f);
        }

        internal void Step(float dt)
        {
            if (!isKinematic)
                velocity += Physics2D.gravity * gravityScale * dt;
            // Drag here also slows kinematic bodies, while Unity's physics leaves them at the
            // velocity they were set to.
            velocity = velocity * (1f / (1f + drag * dt));
            angularVelocity = angularVelocity * (1f / (1f + angularDrag * dt));
            transform.position = transform.position + (Vector3)(velocity * dt);
            if (angularVelocity != 0)
                transform.rotation = Quaternion.Euler(0, 0, angularVelocity * dt) * transform.rotation;
        }
    }
}
