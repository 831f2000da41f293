/*
 * Triples base damage on a hit whenever ExtraFunctions.RandomValue(Player.LuckValue + 5, 100)
 * returns false, and deals base damage otherwise.
 */
using UnityEngine;
using VelsaVel.EasyEntities;
using VelsaVel.EasyInventory;
using VelsaVel.Utilities;
using VelsaVel.EasyAudio;

public class PlayerWeaponSleeperBlade : PlayerWeapon
{
    protected override float DamageValue => ExtraFunctions.RandomValue(Player.LuckValue + 5, 100) ? base.DamageValue : (base.DamageValue * 3);
}
