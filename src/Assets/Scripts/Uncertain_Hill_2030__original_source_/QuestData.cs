/*
 * Drives one quest slot in the UI from a QuestDetails. The giver icon, description text and region
 * icon sit under the first child. That child's active state, together with the Button's
 * interactability, makes up visibility. Change copies a quest into these components and shows the
 * slot. Each property fetches its component again when the cached field is null, so it works even
 * before Awake has run.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestData : MonoBehaviour
{
    #region Components
    Button button;
    GameObject mask;
    Image giver;
    Text description;
    Image location;
    #endregion
    int questId;

    QuestDetails activeQuest;
    public QuestDetails ActiveQuest { get { return activeQuest; } }

    private void Awake()
    {
        button = GetComponent<Button>();
        // The hierarchy layout is fixed: child 0 is the mask panel, and its children 0, 1 and 2
        // hold the giver Image, the description Text and the location Image. Reordering them
        // breaks these lookups.
        mask = transform.GetChild(0).gameObject;
        giver = transform.GetChild(0).transform.GetChild(0).GetComponent<Image>();
        description = transform.GetChild(0).transform.GetChild(1).GetComponent<Text>();
        location = transform.GetChild(0).transform.GetChild(2).GetComponent<Image>();
    }
    public void Change(QuestDetails value)
    {
        QuestGiver = value.CharacterIcon;
        Task = value.Description;
        LocationOnMap = value.RegionIcon;
        // The quest is stored only for the read-only ActiveQuest property. Id is kept separately
        // and Change does not set it.
        activeQuest = value;

        Visible = true;
    }

    #region Getter/Setters
    public Sprite QuestGiver { get { if (giver == null) { giver = transform.GetChild(0).transform.GetChild(0).GetComponent<Image>(); } return giver.sprite; } set { if (giver == null) { giver = transform.GetChild(0).transform.GetChild(0).GetComponent<Image>(); } giver.sprite = value; } }
    public string Task { get { if (description == null) { description = transform.GetChild(0).transform.GetChild(1).GetComponent<Text>(); } return description.text; } set { if (description == null) { description = transform.GetChild(0).transform.GetChild(1).GetComponent<Text>(); } description.text = value; } }
    public Sprite LocationOnMap { get { if (location == null) { location = transform.GetChild(0).transform.GetChild(2).GetComponent<Image>(); } return location.sprite; } set { if (location == null) { location = transform.GetChild(0).transform.GetChild(2).GetComponent<Image>(); } location.sprite = value; } }
    public int Id { get { return questId; } set { questId = value; } }
    /// <summary>
    /// The setter shows or hides the panel and enables or disables clicks together, writing each
    /// only when it changes. The getter reports only the mask state.
    /// </summary>
    public bool Visible { get { if (mask == null) { mask = transform.GetChild(0).gameObject; } if (button == null) { button = GetComponent<Button>(); } return mask.activeSelf; } set { if (mask == null) { mask = transform.GetChild(0).gameObject; } if (button == null) { button = GetComponent<Button>(); } if (mask.activeSelf != value) { mask.SetActive(value); } if (button.interactable != value) { button.interactable = value; } } }
    #endregion
}
