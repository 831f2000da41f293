using UnityEngine;

namespace VelsaVel.Utilities
{
    public static class RigidbodyExtensions
    {
        /// <summary>
        /// Treats any speed above 0.1 units per second as moving; a null body is never moving.
        /// </summary>
        public static bool IsMoving(this Rigidbody2D rigidbody)
        {
            if (rigidbody != null)
            {
                return rigidbody.velocity.magnitude > .1f;
            }
            return false;
        }
    }
}
