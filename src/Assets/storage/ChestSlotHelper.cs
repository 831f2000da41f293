/*
 * Tints a chest slot background by multiplying the storage's interface colour component by
 * component with a fixed inspector colour. Every multiplier component is at most 1, so the result
 * is no brighter than the chest colour.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestSlotHelper : MonoBehaviour
{
    [SerializeField] private Image backgroundImage = null;

    public void Initialize(InteractableStorage storage)
    {
        backgroundImage.color = backgroundColorMultiplier * storage.UserInterfaceColor;
    }

    [SerializeField]
    private Color backgroundColorMultiplier = new Color(0.8452381f, 0.8175997f, 0.9567649f, 1f);
}
