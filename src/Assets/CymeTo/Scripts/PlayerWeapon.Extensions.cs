/*
 * Reports whether any weapon in the array can be used right now: it returns true at the first
 * element that is non-null, active and allowed to attack, and false for a null or empty array.
 */
using VelsaVel.EasyEntities;
using VelsaVel.EasyInventory;
using VelsaVel.Utilities;
using MEC;
using UnityEngine;

public static class PlayerWeaponExtensions
{
    public static bool IsAnyAbleToAttack(this PlayerWeapon[] weapons)
    {
        if (!weapons.IsNullOrEmpty())
        {
            foreach (var weapon in weapons)
            {
                if (weapon != null && weapon.IsActive && weapon.CanAttack)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
