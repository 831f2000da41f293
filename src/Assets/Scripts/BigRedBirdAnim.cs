using System;
using UnityEngine;

// Token: 0x02000269 RID: 617
public class BigRedBirdAnim : MonoBehaviour
{
	// Token: 0x06000EE7 RID: 3815 RVA: 0x0006C659 File Offset: 0x0006A859
	private void Start()
	{
		// The Animator is read from the BigRedBird object, not from this one.
		this.anim = this.BigRedBird.GetComponent<Animator>();
	}

	// Token: 0x06000EE8 RID: 3816 RVA: 0x0006C66C File Offset: 0x0006A86C
	private void FixedUpdate()
	{
		// While grounded, a new peck state is rolled each time Pecking clears, which is 0.5 s
		// after each roll.
		if (!this.Flying && !this.Pecking)
		{
			this.Peck();
		}
	}

	// Token: 0x06000EE9 RID: 3817 RVA: 0x0006C684 File Offset: 0x0006A884
	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject == this.Trigger1 || other.gameObject == this.Trigger2 || other.gameObject == this.Trigger3 || other.gameObject == this.Trigger4)
		{
			// Landing clears Pecking, so the next FixedUpdate starts the peck cycle again.
			this.anim.SetBool("Flying", false);
			this.Flying = false;
			this.Pecking = false;
		}
	}

	// Token: 0x06000EEA RID: 3818 RVA: 0x0006C6FC File Offset: 0x0006A8FC
	private void OnTriggerExit2D(Collider2D other)
	{
		if (other.gameObject == this.Trigger1 || other.gameObject == this.Trigger2 || other.gameObject == this.Trigger3 || other.gameObject == this.Trigger4)
		{
			// Flying stops new rolls. A DisablePecking call that is still pending will still clear
			// Pecking.
			this.anim.SetBool("Flying", true);
			this.anim.SetBool("Pecking", false);
			this.Flying = true;
		}
	}

	// Token: 0x06000EEB RID: 3819 RVA: 0x0006C774 File Offset: 0x0006A974
	private void Peck()
	{
		this.Pecking = true;
		// Only results 1 and 2 change the animator. Any other result leaves the Pecking animation
		// as it was.
		int num = CRandom.Range(1, 3);
		if (num == 1)
		{
			this.anim.SetBool("Pecking", true);
		}
		if (num == 2)
		{
			this.anim.SetBool("Pecking", false);
		}
		base.Invoke("DisablePecking", 0.5f);
	}

	// Token: 0x06000EEC RID: 3820 RVA: 0x0006C6CB File Offset: 0x0006A8CB
	private void DisablePecking()
	{
		this.Pecking = false;
	}

	// Token: 0x040012F9 RID: 4857
	public GameObject BigRedBird;

	// Token: 0x040012FA RID: 4858
	private Animator anim;

	// Token: 0x040012FB RID: 4859
	private bool Flying;

	// Token: 0x040012FC RID: 4860
	private bool Pecking;

	// Token: 0x040012FD RID: 4861
	public GameObject Trigger1;

	// Token: 0x040012FE RID: 4862
	public GameObject Trigger2;

	// Token: 0x040012FF RID: 4863
	public GameObject Trigger3;

	// Token: 0x04001300 RID: 4864
	public GameObject Trigger4;
}
