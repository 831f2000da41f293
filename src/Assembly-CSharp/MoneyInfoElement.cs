/*
 * Shows an amount with a sprite tag in front and, when showMoneyBalance is set, updates itself
 * from MoneyManager balance changes.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Used for only the money balance component. Be default, this automatically subscribes to money change events through
/// MoneyManager.
/// </summary>
public class MoneyInfoElement : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;

    [Space(5)]
    [Tooltip("Should this automatically show the player's current money balance?")]
    [SerializeField] private bool showMoneyBalance;

    private string Text
    {
        get { return text.text; }
        // Every value is written after the text asset's first sprite; Clear bypasses this, so it
        // removes the icon too.
        set { text.text = "<sprite=0>" + value; }
    }

    private void Awake()
    {
        if (showMoneyBalance)
        {
            MoneyManager.onBalanceChanged += OnMoneyChanged;
        }
    }

    private void OnDestroy()
    {
        // Removes the handler unconditionally; removing one that was never added has no effect in
        // C#.
        MoneyManager.onBalanceChanged -= OnMoneyChanged;
    }

    private void OnMoneyChanged(decimal value)
    {
        if (showMoneyBalance)
        {
            Set(value);
        }
    }

    public void Set(int value)
    {
        // Formats with the current culture.
        Text = value.ToString();
    }

    public void Set(decimal value)
    {
        Text = value.ToString();
    }

    public void Set(float value)
    {
        Text = value.ToString();
    }

    public void Clear()
    {
        text.text = "";
    }
}
