/*
 * Polls the player's inventory on a timer and shows or hides this object depending on whether it
 * holds any of the listed ids. Awake caches the Button and Image and schedules ActiveCheck every
 * checkFrequency seconds. SetActive applies the result to the whole GameObject, the button's
 * interactable flag or the image's enabled flag, as type selects.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnableIfInventoryContains : MonoBehaviour
{
    [SerializeField] protected ObjectType type;
    [Space(6), SerializeField] protected int[] enableForTheseIds;
    [SerializeField] protected float checkFrequency = 0.25f;

    protected Button thisButton;
    protected Image thisImage;

    protected enum ObjectType
    {
        GameObject, Button, Image
    }

    private void Awake()
    {
        thisButton = GetComponent<Button>();
        thisImage = GetComponent<Image>();
        InvokeRepeating("ActiveCheck", checkFrequency, checkFrequency);
    }
    private void ActiveCheck()
    {
        SetActive(PlayerInventory.ContainsAny(enableForTheseIds));
    }
    private void SetActive(bool value)
    {
        switch (type) {
            case ObjectType.GameObject: gameObject.SetActiveSafe(value); break;
            case ObjectType.Button:
                // Writes only when the value differs, and does nothing if the component was not
                // found.
                if (thisButton != null && thisButton.interactable != value) thisButton.interactable = value;
                break;
            case ObjectType.Image:
                if (thisImage != null && thisImage.enabled != value) thisImage.enabled = value;
                break;
        }
    }
}
