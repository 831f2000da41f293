// Stand-in for UnityEngine's 2D joints (Joint2D, AnchoredJoint2D, WheelJoint2D and their motor/suspension
// settings): plain state, kept for the game to read back; the joints move nothing.
using System;

namespace UnityEngine
{
    public partial class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody { get; set; }
        public bool enableCollision { get; set; }
        public float breakForce { get; set; } = float.PositiveInfinity;
        public float breakTorque { get; set; } = float.PositiveInfinity;
        public Rigidbody2D attachedRigidbody => GetComponent<Rigidbody2D>();
    }

    public partial class AnchoredJoint2D : Joint2D
    {
        public Vector2 anchor { get; set; }
        public Vector2 connectedAnchor { get; set; }
        /// <summary>
        /// The connectedAnchor is never worked out from the anchor here, even with this on, while
        /// Unity sets it to match the anchor.
        /// </summary>
        public bool autoConfigureConnectedAnchor { get; set; } = true;
    }

    [Serializable]
    public partial struct JointMotor2D
    {
        public float motorSpeed { get; set; }
        public float maxMotorTorque { get; set; }
    }

    [Serializable]
    public partial struct JointSuspension2D
    {
        public float dampingRatio { get; set; }
        public float frequency { get; set; }
        public float angle { get; set; }
    }

    public partial class WheelJoint2D : AnchoredJoint2D
    {
        public JointMotor2D motor { get; set; } = new JointMotor2D { maxMotorTorque = 10000 };
        public bool useMotor { get; set; }
        public JointSuspension2D suspension { get; set; } = new JointSuspension2D { dampingRatio = 0.7f, frequency = 2, angle = 90 };
    }
}
