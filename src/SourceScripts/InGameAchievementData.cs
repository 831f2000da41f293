using UnityEngine;
using UnityEngine.UI;

// Shows one achievement: in the Book's list (SetData) and in the unlock popup (icon).
public class InGameAchievementData : MonoBehaviour
{
    public InGameAchievementID id;
    public Image icon;
    public Text nameText;
    public GameObject lockedOverlay;

    public void SetData(bool achieved, Sprite iconSprite, string name, InGameAchievementID id)
    {
        this.id = id;
        if (icon != null)
        {
            icon.sprite = iconSprite;
            icon.color = achieved ? Color.white : Color.gray;
        }
        if (nameText != null)
            nameText.text = name;
        if (lockedOverlay != null)
            lockedOverlay.SetActive(!achieved);
    }
}
