// Stand-in for UnityEngine.Rigidbody2D: a body whose velocity, gravity and forces move its transform each
// fixed step (see Physics2D.Simulate); it stops against solid colliders along the axis it moves on, is pushed
// out of one it overlaps, slows on what it rests on, and goes with it when that moves.
using System;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic = 0, Kinematic = 1, Static = 2 }
    public enum ForceMode2D { Force = 0, Impulse = 1 }
    public enum RigidbodyInterpolation2D { None = 0, Interpolate = 1, Extrapolate = 2 }
    public enum RigidbodySleepMode2D { NeverSleep = 0, StartAwake = 1, StartAsleep = 2 }
    public enum CollisionDetectionMode2D { Discrete = 0, Continuous = 1 }
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public partial class Rigidbody2D : Component
    {
        Vector2 velocityValue;
        float massValue = 1;
        internal Vector2? moveTarget;
        internal float? rotateTarget;
        // what the body rested on at the last step, where that collider's centre and the body then were
        internal Collider2D support;
        internal Vector2 supportAt, placedAt;

        public Vector2 velocity { get => velocityValue; set => velocityValue = value; }
        public Vector2 linearVelocity { get => velocityValue; set => velocityValue = value; }
        public float angularVelocity { get; set; }
        public float gravityScale { get; set; } = 1;
        public float mass { get => massValue; set => massValue = Mathf.Max(value, 0.0001f); }
        public float drag { get; set; }
        public float linearDamping { get => drag; set => drag = value; }
        public float angularDrag { get; set; } = 0.05f;
        public RigidbodyType2D bodyType { get; set; }
        public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        public RigidbodyConstraints2D constraints { get; set; }
        public bool freezeRotation { get => (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; set => constraints = value ? constraints | RigidbodyConstraints2D.FreezeRotation : constraints & ~RigidbodyConstraints2D.FreezeRotation; }
        public RigidbodyInterpolation2D interpolation { get; set; }
        public RigidbodySleepMode2D sleepMode { get; set; } = RigidbodySleepMode2D.StartAwake;
        public CollisionDetectionMode2D collisionDetectionMode { get; set; }
        public bool simulated { get; set; } = true;
        public bool useFullKinematicContacts { get; set; }
        public PhysicsMaterial2D sharedMaterial { get; set; }
        public bool sleeping { get; private set; }

        public Vector2 position { get => transform.position; set { var p = transform.position; transform.position = new Vector3(value.x, value.y, p.z); } }
        public float rotation { get => transform.eulerAngles.z; set => transform.rotation = Quaternion.Euler(0, 0, value); }
        public Vector2 worldCenterOfMass => position;

        public void MovePosition(Vector2 target) => moveTarget = target;
        public void MoveRotation(float angle) => rotateTarget = angle;
        public void MoveRotation(Quaternion angle) => rotateTarget = angle.eulerAngles.z;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            // Velocity changes at once here, scaled by the fixed step for Force mode, whereas
            // Unity gathers forces and applies them during the next physics step.
            velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1);
            sleeping = false;
        }
        public void AddRelativeForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) => AddForce(transform.TransformDirection(force), mode);
        /// <summary>
        /// The position is ignored, so no torque results, whereas Unity also turns the body when
        /// the force acts away from its centre of mass.
        /// </summary>
        public void AddForceAtPosition(Vector2 force, Vector2 position, ForceMode2D mode = ForceMode2D.Force) => AddForce(force, mode);
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            // Unity divides torque by the body's rotational inertia rather than by its mass.
            angularVelocity += torque / mass * Mathf.Rad2Deg * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1);
        }
        public void Sleep() { sleeping = true; velocity = Vector2.zero; angularVelocity = 0; }
        public void WakeUp() => sleeping = false;
        public bool IsSleeping() => sleeping;
        public bool IsAwake() => !sleeping;

        internal override void OnEngineEnable() { sleeping = sleepMode == RigidbodySleepMode2D.StartAsleep; Physics2D.Bodies.Add(this); }
        internal override void OnEngineDisable() => Physics2D.Bodies.Remove(this);
        internal override void OnEngineDestroy() => Physics2D.Bodies.Remove(this);
    }
}
