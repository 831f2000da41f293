/*
 * Holds a lazily created singleton that stores whether the player may move during dialogue, and
 * loads speaker icons from Resources by combining the speaker's numeric value with its name.
 */
using UnityEngine;
using UnityEngine.UI;
using static EasyDialogue.Utilities.Data;

public class DialogueManager : MonoBehaviour
{
	#region Singleton
	static DialogueManager _instance;
	static DialogueManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = new GameObject("dialogue-manager").AddComponent<DialogueManager>();

			return _instance;
		}
	}
	#endregion

	private bool playerMovementAllowed = true;
	public static bool PlayerMovementAllowed
	{
		// Movement is allowed when no manager exists or no dialogue bar is showing. Setting the
		// value creates the manager if needed.
		get => _instance == null || !DialogueDisplay.IsBarActive || _instance.playerMovementAllowed;
		set => Instance.playerMovementAllowed = value;
	}

	private const string characterIconsPath = "dialogue-icons/"; // Inside any Resources directory
	public static Sprite GetIcon(Speaker speaker)
	{
		// Builds the path from the prefix, the enum's integer value, and its name, so a speaker
		// with value 3 loads "dialogue-icons/3" followed by the speaker's name.
		return Resources.Load<Sprite>(characterIconsPath + (int)speaker + speaker);
	}
}
