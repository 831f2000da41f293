/*
 * Deals base damage times 4.325, rounded, when the action count is a multiple of three, zero
 * included. For example, base 10 after 3 actions gives 43.
 */
using UnityEngine;
using VelsaVel.EasyEntities;
using VelsaVel.EasyInventory;
using VelsaVel.Utilities;
using VelsaVel.EasyAudio;

public class PlayerWeaponVineLordBlade : PlayerWeapon
{
    protected override float DamageValue => timesActionTriggered / 3.0f == Mathf.RoundToInt(timesActionTriggered / 3.0f) ? Mathf.RoundToInt(base.DamageValue * 4.325f) : base.DamageValue;
}
