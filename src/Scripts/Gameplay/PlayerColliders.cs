using VelsaVel.Utilities;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// has references to the player's collider and has some methods to check if anything else is a player collider
/// </summary>
public class PlayerColliders : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. The static accessors return null or false until then.
    /// </summary>
    private static PlayerColliders instance;

    /// <summary>
    /// the 2D collider attached to the player's body
    /// </summary>
    [SerializeField] private Collider2D bodyCollider;

    /// <summary>
    /// the 2D collider attached to the player's feet
    /// </summary>
    [SerializeField] private Collider2D feetCollider;

    /// <summary>
    /// the 2D collider used for performing ground checks
    /// </summary>
    [SerializeField] private Collider2D groundCheckCollider;

    /// <summary>
    /// the 2D collider used to check the player's center
    /// </summary>
    [SerializeField] private Collider2D centerCollider;

    /// <summary>
    /// all game objects that are considered as player attached components
    /// </summary>
    private GameObject[] colliderGameObjects;
    private GameObject[] ColliderGameObjects
    {
        get
        {
            // Built once on first use, and never rebuilt after that because the array always has
            // six entries. All four serialized colliders and Player.GameObject must be set by
            // then, or building throws.
            if (colliderGameObjects == null || colliderGameObjects.Length < 1)
            {
                colliderGameObjects = new GameObject[]
                {
                    Player.GameObject,
                    gameObject,
                    bodyCollider.gameObject,
                    feetCollider.gameObject,
                    centerCollider.gameObject,
                    groundCheckCollider.gameObject
                };
            }

            return colliderGameObjects;
        }
    }

    /// <summary>
    /// a safe static reference to the player's body collider
    /// </summary>
    public static Collider2D Body => instance == null ? null : instance.bodyCollider;

    /// <summary>
    /// a safe static reference to the player's feet collider
    /// </summary>
    public static Collider2D Feet => instance == null ? null : instance.feetCollider;

    /// <summary>
    /// a safe static reference to the player's ground check collider
    /// </summary>
    public static Collider2D GroundCheck => instance == null ? null : instance.groundCheckCollider;

    /// <summary>
    /// Unlike the accessors above, this uses the null-conditional operator rather than an explicit
    /// null comparison.
    /// </summary>
    public static Collider2D Center => instance?.centerCollider;

    /// <summary>
    /// This comes from Player, not from the colliders held by this component.
    /// </summary>
    public static List<Collider2D> All => Player.Colliders;

    protected void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// returns true if the specified colliders are attached to the player game object
    /// </summary>
    /// <param name="colliders"></param>
    /// <returns></returns>
    public static bool IsPlayer(params Collider2D[] colliders) => instance != null && instance.IsPlayerInternal(colliders);
    private bool IsPlayerInternal(params Collider2D[] colliders)
    {
        // True when any given collider's game object is one of the six player objects: the player,
        // this object or the four collider objects.
        return colliders.GetAttachedGameObjects().AnyEqualsAny(ColliderGameObjects);
    }

    /// <summary>
    /// returns true if the specified collider is touching the player collider
    /// </summary>
    public static bool IsPlayerTouching(params Collider2D[] colliders) => instance != null && instance.IsPlayerTouchingInternal(colliders);
    /// <summary>
    /// Only the feet and body colliders count here. Ground-check and center contacts are ignored. A
    /// null array or null entries give false.
    /// </summary>
    private bool IsPlayerTouchingInternal(params Collider2D[] colliders)
    {
        if (colliders != null)
        {
            foreach (Collider2D collider in colliders)
            {
                if (collider != null)
                {
                    if (collider.IsTouching(feetCollider) || collider.IsTouching(bodyCollider))
                        return true;
                }
            }
        }

        return false;
    }
}
