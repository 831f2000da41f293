/*
 * Fills one quest row from an IQuestDetails, or blanks it when given null. Each image or text that
 * ends up empty is hidden, and the background is coloured by quest state. The owning menu reads
 * IsValid and ActiveQuest back when the row is clicked.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using VelsaVel.EasyDialogue;

public class QuestDetailsElement : MonoBehaviour
{
	[SerializeField]
	private Button button = null;
	[Space(4)]
	[SerializeField]
	private Image characterImage = null;
	[SerializeField]
	private TextMeshProUGUI descriptionText = null;
	[SerializeField]
	private Image descriptionBackgroundImage = null;
	[SerializeField]
	private Image locationImage = null;
	[SerializeField]
	private TextMeshProUGUI indexText = null;
	[SerializeField]
	private Image indexBackgroundImage = null;
	[Space(6)]
	[SerializeField]
	private Image backgroundImage;
	[SerializeField]
	private Color defaultBackgroundColor = Color.white;
	[SerializeField]
	private Color inProgressBackgroundColor = Color.red;
	[SerializeField]
	private Color completedBackgroundColor = Color.green;

	private IQuestDetails activeQuest;

	/// <summary>
	/// True only after SetDetails received a non-null quest, since that is the only case that makes
	/// the button interactable.
	/// </summary>
	public bool IsValid => activeQuest != null && button.interactable;

	public IQuestDetails ActiveQuest
	{
		get
		{
			return activeQuest;
		}
	}

	private Color TargetBackgroundColor
	{
		get
		{
			// Null gives the default colour, a completed quest the completed colour, and any other
			// quest the in-progress colour.
			if (ActiveQuest != null)
			{
				if (ActiveQuest.IsCompleted())
				{
					return completedBackgroundColor;
				}
				return inProgressBackgroundColor;
			}
			return defaultBackgroundColor;
		}
	}

	public void SetDetails(IQuestDetails value, int index)
	{
		characterImage.sprite = ((value != null) ? value.GetAnnouncerIcon() : null);
		characterImage.enabled = (characterImage.sprite != null);
		descriptionText.text = ((value != null) ? value.GetDescription() : "");
		descriptionText.enabled = (descriptionText.text != "");
		descriptionBackgroundImage.enabled = descriptionText.enabled;
		locationImage.sprite = ((value != null) ? value.GetRegionIcon() : null);
		locationImage.enabled = (locationImage.sprite != null);
		// The number is shown only with a quest, so empty rows hide both the number and its
		// backdrop.
		indexText.text = ((value != null) ? index.ToString() : "");
		indexText.enabled = (indexText.text != "");
		indexBackgroundImage.enabled = indexText.enabled;
		button.interactable = (value != null);
		// Stored before the colour is set, because TargetBackgroundColor reads ActiveQuest.
		activeQuest = value;
		backgroundImage.color = TargetBackgroundColor;
	}
}
