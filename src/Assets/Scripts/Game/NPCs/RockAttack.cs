/*
 * Hurts only at speed: a collision while speed is at least isMovingSpeed plays the impact sound
 * and, if the player is hit, pushes them by the rock's velocity and deals attackDamage.
 */
using VelsaVel.EasyAudio;
using VelsaVel.Utilities;
using UnityEngine;

public class RockAttack : MonoBehaviour
{
    [SerializeField] private int attackDamage = 20;

    #region Components
    [SerializeField] private float isMovingSpeed = 4f;
    #endregion

    #region Private Variables
    private Rigidbody2D rigidbody;
    /// <summary>
    /// Uses the magnitude: with isMovingSpeed 4, a velocity of (3, 3) has magnitude about 4.24 and
    /// counts as moving.
    /// </summary>
    private bool IsMoving => rigidbody.velocity.magnitude >= isMovingSpeed;
    #endregion

    [Space(10)]
    [SerializeField] private AudioDefinition impactAudio = new AudioDefinition();

    #region Unity Functions
    private void Awake() => rigidbody = GetComponent<Rigidbody2D>();

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (IsMoving)
        {
            impactAudio.Play(transform.position);

            if (PlayerColliders.IsPlayer(collision.collider, collision.otherCollider))
            {
                GameInfo.playerRigidbody.AddForce(rigidbody.velocity);
                GameInfo.playerScript.TakeDamage(attackDamage, false);
            }
        }
    }
    #endregion
}
