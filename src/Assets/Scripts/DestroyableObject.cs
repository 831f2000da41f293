/*
 * A mineable object whose health drops by one for each hit made with the required tool equipped,
 * and which deactivates at zero. Its state goes to and from GameData through the data property as
 * a percent of maxHealth. It is listed with DamagableEntitiesManager only while enabled, so
 * breaking it also removes it from that list.
 */
using UnityEngine;
using VelsaVel.EasyEntities;
using VelsaVel.EasyInventory;

// An object broken down with the pickaxe (e.g. the rocks of Veezofooz's cave). While disabled it cannot be mined.
// Registered with GameData, which saves its health percent by guid.
public class DestroyableObject : MonoBehaviour, IDamageableEntity
{
    public string guid = ExtraFunctions.NewGUID();

    public float maxHealth = 10f;
    public float health = 10f;
    public ItemNameID requiredTool = ItemNameID.Pickaxe;
    public AudioClip[] hitClips;

    /// <summary>
    /// The percent of maxHealth left, e.g. 4 of 10 gives 40. A maxHealth of zero or less reads as
    /// 0.
    /// </summary>
    public float healthPercent => maxHealth > 0f ? health / maxHealth * 100f : 0f;

    public DestroyableObjectData data
    {
        get => new DestroyableObjectData(guid, healthPercent);
        set
        {
            // Restores health from a percent, e.g. 40 with maxHealth 10 gives health 4. A saved 0
            // breaks the object again.
            health = maxHealth * value.healthPercent / 100f;
            if (health <= 0f)
                Break();
        }
    }

    void Awake()
    {
        health = maxHealth;
        GameData.Register(this);
    }

    void OnEnable()
    {
        DamagableEntitiesManager.Register(this);
    }

    void OnDisable()
    {
        DamagableEntitiesManager.Deregister(this);
    }

    void Break()
    {
        health = 0f;
        gameObject.SetActive(false);
    }

    #region IDamageableEntity Interface
    public GameObject GetGameObject() => gameObject;
    public EntityNameID GetEntityNameID() => EntityNameID.NULL;
    public bool IsCombustible() => false;
    public float GetCurrentHealth() => health;
    public float GetMaxHealth() => maxHealth;
    public void TakeDamage(float value, DamageType type = DamageType.Default)
    {
        if (!enabled || health <= 0f)
            return;
        // Hits made with any other equipped item, or with nothing equipped, do nothing.
        if (PlayerInventory.EquipedWeaponItem == null || PlayerInventory.EquipedWeaponItem.Details.NameID != requiredTool)
            return;

        // The damage value is not used: each accepted hit takes exactly 1, so maxHealth 10 needs
        // ten hits.
        health -= 1f;
        AudioSource audioSource = GetComponent<AudioSource>();
        if (audioSource != null && hitClips != null && hitClips.Length > 0)
        {
            audioSource.clip = hitClips[CRandom.Range(0, hitClips.Length)];
            audioSource.Play();
        }
        if (health <= 0f)
            Break();
    }
    #endregion
}

[System.Serializable]
public class DestroyableObjectData
{
    public string guid;
    public float healthPercent = 100f;

    public DestroyableObjectData(string guid, float healthPercent)
    {
        this.guid = guid;
        this.healthPercent = healthPercent;
    }
}
