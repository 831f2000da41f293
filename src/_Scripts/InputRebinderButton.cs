/*
 * One entry in the rebind list: it stores an InputAction, shows text on its label and places
 * itself under a parent or at a position.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class InputRebinderButton : MonoBehaviour
{
    // Properties
    // ...................................................................................................
    private RectTransform transform { get => base.transform as RectTransform; }

    public void SetAction(InputAction action)
    {
        inputAction = action;
        SetText(action.name);
    }
    public void SetParent(Transform value)
    {
        // With worldPositionStays false, the entry keeps its local layout values when it is moved
        // into a layout group.
        transform.SetParent(value, false);
    }
    public void SetText(string value)
    {
        text.text = value;
    }
    public void SetPosition(Vector2 value)
    {
        transform.position = value;
        // The world position is set first, then AnchorsToCorners folds the offsets into anchors
        // relative to the parent rect.
        transform.AnchorsToCorners();
    }

    // Fields
    // ...................................................................................................
    [SerializeField]
    private Button button = default;
    [SerializeField]
    private Text text = default;
    private InputAction inputAction = default;
}
