/*
 * Declares UpgradeType: None at 0, then eight stat upgrades.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public enum UpgradeType
{
    None,
    Health,
    Defence,
    EnergryRegeneration,
    AttackDamage,
    HungerDegeneration,
    Luck,
    Speed,
    JumpHeight,
}
