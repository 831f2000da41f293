/*
 * Ground slime that moves sideways while Overlap places the player within playerVisibleRange,
 * stops otherwise, and tips itself back toward upright when tilted too far.
 */
using UnityEngine;
using VelsaVel.EasyEntities;
using VelsaVel.EasyInventory;

public class RedSlime : BaseCreature
{
    [SerializeField]
    protected float moveSpeed = 3f;
    [SerializeField]
    protected float playerVisibleRange = 13f;

    //Variables
    protected bool IsFleeingPlayer
        => IsAllowedAndAlive && position.Overlap(playerPosition, playerVisibleRange);

    protected int direction = 0;

    //Methods
    protected void Start()
    {
        Randomize();
        InvokeRepeating("DataUpdate", 0.1f, 1f);
    }
    protected void Randomize()
    {
        moveSpeed *= CRandom.Range(0.8f, 1.2f);
        playerVisibleRange *= CRandom.Range(0.8f, 1.2f);
    }
    protected void DataUpdate()
    {
        // The value is -1 when the player is to the left and 1 otherwise, inverted whenever
        // CRandom.Boolean(1, 10) returns true. It is refreshed once a second, so the slime holds a
        // heading between updates.
        direction = ((playerPosition.x < position.x) ? -1 : 1) * (CRandom.Boolean(1, 10) ? -1 : 1);
    }
    protected void FixedUpdate()
    {
        if (IsFleeingPlayer)
        {
            SetHorizontalMove(moveSpeed, direction);
            FlipCheck();
        }
        else if (IsAllowedAndAlive)
        {
            SetHorizontalMove(0f, 0, false);
        }
        Vector3 rotation = transform.eulerAngles;
        // Only angles between 60 and 290 degrees are corrected, by lerping the angle toward 0:
        // with fixedDeltaTime 0.02, an angle of 120 becomes 110.4.
        if (rotation.z < 290f && rotation.z > 60f)
        {
            rotation.z = Mathf.Lerp(rotation.z, 0f, Time.fixedDeltaTime * 4f);
            transform.eulerAngles = rotation;
        }
    }

    //Damage
    public override void TakeDamage(int amount, DamageType type)
    {
        if (PlayerItemsManager.IsItemActive(ItemNameID.SlimersBlade) && position.Overlap(playerPosition, 50f))
        {
            // While SlimersBlade is active and the player is within 50 units, any hit deals 999.
            amount = 999;
        }
        base.TakeDamage(amount, type);
    }
    protected override void Die(DamageType damageType = DamageType.Default)
    {
        base.Die(damageType);
        StatsAndAchievements.getInstance.shroomsKilled++;
    }
}
