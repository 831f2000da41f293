using System;
using UnityEngine;

// Token: 0x02000226 RID: 550
public abstract class BaseController : MonoBehaviour
{
	// Token: 0x17000095 RID: 149
	// (get) Token: 0x06000DC5 RID: 3525 RVA: 0x00065120 File Offset: 0x00063320
	public bool loadThis
	{
		get
		{
			// An object inside an UnloadScene loads only while the player is near that scene. An
			// object with no UnloadScene, or one outside it, loads when its position passes an
			// Overlap test against the player position with a size of 200.
			return (this.unloadScene != null && this.unloadScene.InScene(base.gameObject) && this.unloadScene.NearScene(GameInfo.player)) || ((this.unloadScene != null && !this.unloadScene.InScene(base.gameObject)) || this.unloadScene == null) && ((Vector2)base.transform.position).Overlap(GameInfo.playerPos, 200f);
		}
	}

	// Token: 0x06000DC8 RID: 3528 RVA: 0x000651A0 File Offset: 0x000633A0
	protected virtual void Awake()
	{
		// ClassCheck and TagCheck also run in Start. TagCheck is kept to one loader child by
		// hasTag.
		this.ClassCheck();
		this.TagCheck();
		// This can be null. loadThis treats null as having no scene and falls back to the distance
		// test.
		this.unloadScene = base.gameObject.GetFirstParentScene();
		EventManager.RegisterCreature(this);
	}

	// Token: 0x06000DC9 RID: 3529 RVA: 0x000651C0 File Offset: 0x000633C0
	protected virtual void Start()
	{
		this.ClassCheck();
		this.TagCheck();
	}

	// Token: 0x06000DCA RID: 3530 RVA: 0x000651D0 File Offset: 0x000633D0
	private void TagCheck()
	{
		if (!this.hasTag)
		{
			foreach (Transform transform in base.GetComponentsInChildren<Transform>(true))
			{
				// The test uses Contains, so any tag that includes this text counts as an existing
				// loader.
				if (transform != null && transform.gameObject.tag.Contains("LoaderCollidersOnly"))
				{
					this.hasTag = true;
					break;
				}
			}
			if (!this.hasTag)
			{
				// The loader is a child at local origin, so it moves with this object.
				PerformanceHandler.RegisterColliderLoader(new GameObject("Load Tag")
				{
					tag = "LoaderCollidersOnly",
					transform = 
					{
						parent = base.transform,
						localPosition = new Vector3(0f, 0f, 0f)
					}
				});
				this.hasTag = true;
			}
		}
	}

	// Token: 0x06000DCB RID: 3531 RVA: 0x0006529C File Offset: 0x0006349C
	private void ClassCheck()
	{
		if (base.GetComponent<GiveItemNew>() != null)
		{
			this.giveItem = base.GetComponent<GiveItemNew>();
		}
		if (base.GetComponent<BaseHealth>() != null)
		{
			this.mobHealth = base.GetComponent<BaseHealth>();
		}
		if (base.GetComponent<MobCheck>() != null)
		{
			this.knockTime = base.GetComponent<MobCheck>().knockbackTime;
		}
		// MobCheck is added after knockTime is read. A newly added MobCheck therefore supplies
		// knockTime only on the second ClassCheck, in Start.
		if (base.gameObject.GetComponent<MobCheck>() == null)
		{
			base.gameObject.AddComponent<MobCheck>();
		}
	}

	// Token: 0x06000DCC RID: 3532 RVA: 0x00065334 File Offset: 0x00063534
	public void ActiveWork()
	{
		// When this is turned off, the active state is never changed from here.
		if (!this.loadAndUnloadDynamically)
		{
			return;
		}
		if (this.loadThis)
		{
			if (this.mobHealth != null)
			{
				// A dead mob, or a giver that is not allowed, stays inactive even in range. Out of
				// range, every object is deactivated.
				if (this.mobHealth.currenthealth() > 0)
				{
					base.gameObject.SetActiveSafe(true);
				}
			}
			else if (this.giveItem != null)
			{
				if (this.giveItem.allowed)
				{
					base.gameObject.SetActiveSafe(true);
				}
			}
			else
			{
				base.gameObject.SetActiveSafe(true);
			}
		}
		else
		{
			base.gameObject.SetActiveSafe(false);
		}
	}

	// Token: 0x06000DCD RID: 3533
	public abstract void ApplyKnockback();

	// Token: 0x06000DCE RID: 3534 RVA: 0x000653BB File Offset: 0x000635BB
	protected BaseController()
	{
	}

	// Token: 0x040011B7 RID: 4535
	public bool loadAndUnloadDynamically = true;

	// Token: 0x040011B8 RID: 4536
	[HideInInspector]
	public float knockTime;

	// Token: 0x040011B9 RID: 4537
	private BaseHealth mobHealth;

	// Token: 0x040011BA RID: 4538
	private GiveItemNew giveItem;

	// Token: 0x040011BB RID: 4539
	private bool hasTag;

	// Token: 0x040011BC RID: 4540
	private UnloadScene unloadScene;
}
