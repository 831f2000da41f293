/*
 * Fills a chest window for a storage. It sets the header to the chest name, moves the inventory's
 * slot objects under the window layout, and applies either the given colour or the default colour.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ChestWindow : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI nameHeaderText = null;

    [Space(6)]
    [SerializeField] private LayoutElement windowLayoutElement = null;
    [SerializeField] private float afterNineSlotsPreferredWidth = 450f;

    [Space(6)]
    [SerializeField] private WindowColorController windowColorController = null;

    public void Show(InteractableStorage storage) => Show(storage, null);

    public void Show(InteractableStorage storage, Color? color)
    {
        nameHeaderText.text = storage.ChestName;

        storage.Inventory.SetAllSlotsParent(windowLayoutElement.transform as RectTransform);

        // The fixed preferred width applies only beyond nine slots. With nine or fewer, the layout
        // element is disabled and its width is ignored.
        windowLayoutElement.enabled = storage.Inventory.SlotsCount > 9;
        windowLayoutElement.preferredWidth = afterNineSlotsPreferredWidth;

        // A null colour resets to the controller's default.
        if (color == null)
        {
            windowColorController.ResetColor();
        }
        else
        {
            windowColorController.SetColor((Color)color);
        }
    }
}
