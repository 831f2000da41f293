/*
 * Declares entity contracts in VelsaVel.EasyEntities: IEntity exposes a GameObject and name ID,
 * and IDamageableEntity adds health queries, combustibility and TakeDamage.
 */
using UnityEngine;

namespace VelsaVel.EasyEntities
{
    public enum DamageType { NULL = -1, Default, Direct, Fire, ARROW }
    /// <summary>
    /// Bee starts at 1, leaving 0 unnamed, so default(EntityNameID) matches no member.
    /// </summary>
    public enum EntityNameID { NULL = -1, Bee = 1, AngryBee, Spider, Porki, Crow, Boar, LavaBug, Zeeloo, RexLizard, Scorpion, Plantra }

    public interface IEntity
    {
        GameObject gameObject { get; }

        EntityNameID NameID { get; }
    }

    public interface IDamageableEntity
    {
        GameObject GetGameObject();
        EntityNameID GetEntityNameID();

        bool IsCombustible();

        float GetCurrentHealth();

        float GetMaxHealth();

        void TakeDamage(float value, DamageType type = DamageType.Default);
    }
}
