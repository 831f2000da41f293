/*
 * Base class for damageable creatures that handles kill reporting, item drops, body fading and
 * registration, while subclasses own the health value through getHealth and TakeDamage(int). Awake
 * caches the SpriteRenderer and registers the object with DamagableEntitiesManager, and OnDestroy
 * removes it. The typed TakeDamage records the damage type that Death later reports to
 * EntitiesManager. Subclasses call Death when health runs out. Death drops items, turns arrow
 * children into pickups and signals GameData.
 */
using System.Collections.Generic;
using UnityEngine;
using VelsaVel.EasyEntities;
using VelsaVel.EasyInventory;

public abstract class BaseHealth : MonoBehaviour, IDamageableEntity, IEntity 
{
    [SerializeField] protected EntityNameID entityNameID = EntityNameID.NULL;
    public EntityNameID NameID => entityNameID;
    public bool mobDrop;
    public int[] mobDropIds;
    public Vector2[] mobDropItemAmounts;
    public bool randomMobDropChance;
    public Vector2 mobDropChance;
    SpriteRenderer render;
    Color vanillaColor = new Color(1,1,1,1);
    bool fadeOut;
    protected DamageType lastDamageType = DamageType.NULL;

    protected BaseController controllerReference;
    /// <summary>
    /// Fetches the BaseController on first access and reuses the cached reference afterwards.
    /// </summary>
    protected BaseController SafeController {
        get {
            if (controllerReference == null) {
                controllerReference = GetComponent<BaseController>();
            }
            return controllerReference;
        }
    }

	protected virtual void Awake() {
        // ClassCheck must run before the colour read, or render is still null and vanillaColor
        // keeps its opaque white default.
        ClassCheck();
        if (render != null) {
            vanillaColor = render.color;
        }
		Register(this);
	}
	protected virtual void Start() {
        ClassCheck();
    }

	protected virtual void OnDestroy() {
		Deregister(this);
	}

    private void Update() {
        // The alpha moves a share of deltaTime toward zero each frame, so the fade slows as it
        // nears transparency.
        if (fadeOut) {
            Color tempColor = render.color;
            tempColor.a = Mathf.Lerp(tempColor.a, 0f, Time.deltaTime * 1f);
            render.color = tempColor;
        }
    }
    public void FadeBodyOut() {
        // Fading starts 8 s after the call, and StartFadeDestroy removes the object 10 s after
        // that, 18 s in all.
        Invoke("StartFadeDestroy", 8f);
    }
    public void FadeBodyOut(bool destroy, float resetFadeTime) {
        if (!destroy) {
            Invoke("StartFade", 8f);
            // resetFadeTime counts from this call, not from the fade start, so a value below 8
            // runs ResetFade before StartFade and leaves fadeOut set.
            Invoke("ResetFade", resetFadeTime);
        } else {
            Invoke("StartFadeDestroy", 8f);
        }
    }

    void StartFadeDestroy() {
        fadeOut = true;
        Destroy(gameObject, 10f);
    }
    void StartFade() {
        fadeOut = true;
    }
    void ResetFade() {
        fadeOut = false;
        render.color = vanillaColor;
    }
    public void MobDrop(int id, int amount, Vector2 dropPos) {
        ItemDatabase.InstantiateItemPrefabs(id, amount, dropPos);
    }
    public void MobDrop(int[] ids, int amount, Vector2 dropPos) {
        // Each id is dropped amount times, so ids {3, 5} with amount 2 spawn four prefabs.
        for (int j = 0; j < amount; j++) {
            foreach(var it in ids) {
                ItemDatabase.InstantiateItemPrefab(it, dropPos);
            }
        }
    }
    public void MobDrop(int dropID, Vector2 randomAmount, Vector2 dropPos) {
        // Range gets x and y + 1, so an amount of (1, 3) becomes Range(1, 4); a roll of zero or
        // less drops nothing.
        int randomChance = CRandom.Range((int)randomAmount.x, (int)randomAmount.y + 1);
        if (randomChance > 0) {
            for (int j = 0; j < randomChance; j++) {
                ItemDatabase.InstantiateItemPrefab(dropID, dropPos);
            }
        }
    }
    public void MobDrop(int[] ids, Vector2 randomAmount, Vector2 dropPos) {
        int randomChance = CRandom.Range((int)randomAmount.x, (int)randomAmount.y + 1);
        if (randomChance > 0) {
            for (int j = 0; j < randomChance; j++) {
                foreach(var ik in ids) {
                    ItemDatabase.InstantiateItemPrefab(ik, dropPos);
                }
            }
        }
    }
    /// <summary>
    /// ids and randomAmount are paired by index, so randomAmount needs at least ids.Length entries.
    /// </summary>
    public void MobDrop(int[] ids, Vector2[] randomAmount, Vector2 dropPos) {
        for (int k = 0; k < ids.Length; k++) {
            int randomChance = CRandom.Range((int)randomAmount[k].x, (int)randomAmount[k].y + 1);
            if (randomChance > 0) {
                for (int j = 0; j < randomChance; j++) {
                    ItemDatabase.InstantiateItemPrefab(ids[k], dropPos);
                }
            }
        }
    }
    void ClassCheck() {
        if (GetComponent<SpriteRenderer>() != null) {
            render = GetComponent<SpriteRenderer>();
        }
    }

    public virtual bool canRespawnOnDeath() {
        return false;
    }

    protected virtual void Death() {
        // The kill is only credited when Overlap holds for the body and the player within 10f. It
        // is reported with the equipped weapon or ItemNameID.NULL, and with ARROW when no damage
        // type was recorded.
        if (ExtraFunctions.Overlap(transform.position, GameInfo.playerPos, 10f)) {
            GameInfo.playerScript.KillCreature();
            EntitiesManager.RegisterEntityKilled(this,
            PlayerInventory.EquipedWeaponItem == null ? ItemNameID.NULL : PlayerInventory.EquipedWeaponItem.Details.NameID,
            lastDamageType == DamageType.NULL ? DamageType.ARROW : lastDamageType);
        }
        if (mobDrop) {
            if (randomMobDropChance == false) MobDrop(mobDropIds, mobDropItemAmounts, transform.position); 
            else {
                // The drop happens only when the roll equals mobDropChance.x, so a chance of (1,
                // 4) needs the roll Range(1, 5) to land on 1.
                if (CRandom.Range((int)mobDropChance.x, (int)mobDropChance.y + 1) == (int)mobDropChance.x)
                MobDrop(mobDropIds, mobDropItemAmounts, transform.position);
            }
        }


        // Child objects whose names contain "(Clone)" and "Arrow" are treated as arrows stuck in
        // the body. After "(Clone)" is stripped, the name is also the pickup prefab path under
        // Prefabs/Items.
        List<GameObject> arrows = ExtraFunctions.GetAllChildren(gameObject);
		
		for (var i = 0; i < arrows.Count; i++)
		{
			GameObject currentArrow = arrows[i];
			if (currentArrow != null)
			{
				string name = currentArrow.name;
				
				if (name.Contains("(Clone)"))
				{
					name = name.Replace("(Clone)", "");
					
					if (name.Contains("Arrow"))
					{
						// The checks run in order against one roll per arrow, so a Hunting arrow
						// comes back on rolls up to 80, a Fire arrow up to 75, a Stone arrow up to
						// 70 and a Wooden arrow up to 50.
						int randomChance = CRandom.Range(0, 100);
						bool shot = false;
						if (randomChance <= 80 && name.Contains("Hunting") && shot == false)
						{
							ExtraFunctions.InstaniateObject("Prefabs/Items/" + name, (Vector2)currentArrow.transform.position, currentArrow.transform.rotation);
							shot = true;
						}
						else if (randomChance <= 75 && name.Contains("Fire") && shot == false)
						{
							ExtraFunctions.InstaniateObject("Prefabs/Items/" + name, (Vector2)currentArrow.transform.position, currentArrow.transform.rotation);
							shot = true;
						}
						else if (randomChance <= 70 && name.Contains("Stone") && shot == false)
						{
							ExtraFunctions.InstaniateObject("Prefabs/Items/" + name, (Vector2)currentArrow.transform.position, currentArrow.transform.rotation);
							shot = true;
						}
						else if (randomChance <= 50 && name.Contains("Wooden") && shot == false)
						{
							ExtraFunctions.InstaniateObject("Prefabs/Items/" + name, (Vector2)currentArrow.transform.position, currentArrow.transform.rotation);
							shot = true;
						}
						// Every matched arrow child is destroyed whether or not a pickup was
						// spawned.
						Destroy(currentArrow);
					}
				}
			}
		}
        GameData.instance.SignalMobDied(this);
    }

    public int currenthealth() {
        return getHealth();
    }

    public GameObject GetGameObject() {
        return gameObject;
    }

    public EntityNameID GetEntityNameID()
    {
        return entityNameID;
    }
    public bool IsCombustible() {
        return true;
    }

    public float GetCurrentHealth()
    {
        return currenthealth();
    }

    public virtual float GetMaxHealth()
    {
        // By default the maximum equals the current health, unless a subclass overrides it.
        return getHealth();
    }

    public abstract int getHealth();

    public virtual void TakeDamage(float value, DamageType type) {
        // The type is stored before the int overload runs so Death can report it, and the value is
        // truncated, so 7.9 deals 7.
        lastDamageType = type;
        TakeDamage((int)value);
    }
    public abstract void TakeDamage(int amount);
    
    public void Register(IDamageableEntity entity) {
        DamagableEntitiesManager.Register(entity);
    }
    public void Deregister(IDamageableEntity entity) {
        DamagableEntitiesManager.Deregister(entity);
    }
    

    GameObject IEntity.gameObject => gameObject;
}
