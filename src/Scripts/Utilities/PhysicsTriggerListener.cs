/*
 * Counts player colliders overlapping this object's triggers, so subclasses get one OnPlayerEnter
 * when the count rises from zero and one OnPlayerExit when it returns to zero. A player with
 * several colliders therefore fires each callback once rather than once per collider.
 */
using UnityEngine;

public class PhysicsTriggerListener : MonoBehaviour 
{
	/// <summary>
	/// Incremented for each player collider that enters and decremented for each that exits;
	/// IsAtPlayer is true while it is above zero.
	/// </summary>
	protected int playerTriggerCounter;

	public virtual bool IsAtPlayer
	{
		get
		{
			return playerTriggerCounter > 0;
		}
	}

    protected virtual void OnTriggerEnter2D(Collider2D collision)
    {
        if (PlayerColliders.IsPlayer(collision))
        {
			bool wasAtPlayer = IsAtPlayer;

			playerTriggerCounter++;

			if (!wasAtPlayer && IsAtPlayer)
				OnPlayerEnter();
        }
    }

    protected virtual void OnPlayerEnter()
	{

	}

    protected virtual void OnTriggerExit2D(Collider2D collision)
    {
        if (PlayerColliders.IsPlayer(collision))
        {
			bool wasAtPlayer = IsAtPlayer;

			playerTriggerCounter--;

			if (wasAtPlayer && !IsAtPlayer)
				OnPlayerExit();
        }
    }

	protected virtual void OnPlayerExit()
	{

	}
}
