/*
 * Counts each death in the scorpionsKilled statistic before running the inherited death logic.
 */
using UnityEngine;
using VelsaVel.EasyEntities;

public class Scorpion2021 : GenericGroundedCreature
{
    //Die
    protected override void Die(DamageType damageType = DamageType.Default)
    {
        StatsAndAchievements.getInstance.scorpionsKilled++;
        base.Die(damageType);
    }
}
