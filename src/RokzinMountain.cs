/*
 * Completes the climbing part of the chief's quest. When the chief reports the climb in progress
 * and no cheat, talking sets the chief's climbedMountain. Otherwise it only shows one of two other
 * lines.
 */
using UnityEngine;

public class RokzinMountain : Dialogue
{
	public static RokzinMountain Instance { get; private set; }
	protected override bool IsInteractable => base.IsInteractable && Rockzin.playerState != State.Angry;

	[SerializeField] private DContent noQuest = new DContent("Out of my sight you noxious, feculent seedling.", Speaker.RokzinGuard);
	[SerializeField] private DContent completeQuest = new DContent("Chief says to return.", Speaker.RokzinGuard);
	[SerializeField] private DContent cheatQuest = new DContent("Very distasteful... Chief says to return. Or don't...", Speaker.RokzinGuard);

	protected override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	protected override void OnInteract()
	{
		base.OnInteract();

		switch (D)
		{
			// State -1 hands back to EnableBar(0), so every talk re-enters the check at state 0.
			case -1:
				EnableBar(0);
				break;
			case 0:
				if (RokzinChief.Instance.IsMountainClimbQuestInProgress)
				{
					if (!RokzinChief.Instance.cheatedOnMountainClimb)
					{
						RokzinChief.Instance.climbedMountain = true;
						ChangeDialogue(-1, completeQuest);
					}
					else
					{
						ChangeDialogue(-1, cheatQuest);
					}
				}
				else
				{
					ChangeDialogue(-1, noQuest);
				}
				break;
		}
	}
}
