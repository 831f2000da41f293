/*
 * Makes a money pickup: pressing interact while the player's GameObject is inside its trigger adds
 * moneyToAdd to the balance, counts a luck coin when isCoin is set, then unregisters and destroys
 * the object.
 */
using UnityEngine;
using VelsaVel;

public class GiveMoney : InteractInputListener
{
    public int moneyToAdd;
    public bool isCoin;

    public bool allowed = true;
    private bool atPlayer = false;

    /// <summary>
    /// Both collection conditions must hold when the input arrives.
    /// </summary>
    private bool IsInteractable => allowed && atPlayer;

    protected override void Awake()
    {
        base.Awake();
        GetComponent<SpriteRenderer>().sortingOrder = GameInfo.CurrentOrder();
    }

    protected override void OnInteractInputDown(UnityEngine.InputSystem.InputAction.CallbackContext obj)
    {
        base.OnInteractInputDown(obj);

        if (IsInteractable)
        {
            Collect();
        }
    }

    private void Collect()
    {
        //give achievement
        if (isCoin)
            StatsAndAchievements.getInstance.luckCoins += 1;

        //give money
        MoneyManager.Balance += moneyToAdd;

        // Unregistering before Destroy removes the object from GameData's prefab records.
        GameData.instance.UnregisterPrefab(gameObject);
        Destroy(this.gameObject);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only a collider on the exact player GameObject counts; a collider on a child object does
        // not.
        if (other.gameObject == GameInfo.player)
            atPlayer = true;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
            atPlayer = false;
    }

}
