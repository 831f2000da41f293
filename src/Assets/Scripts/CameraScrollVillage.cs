using UnityEngine;

// Token: 0x02000271 RID: 625
public class CameraScrollVillage : MonoBehaviour
{
	// Token: 0x06000F1E RID: 3870 RVA: 0x0006DB2C File Offset: 0x0006BD2C
	private void Update()
	{
		// Taken together, Scroll is active only while x is strictly between 392.44 and 500. At
		// exactly 392.44 or 500, the state is left unchanged.
		if (this.Cords.transform.position.x > 392.44f)
		{
			this.Scroll.SetActive(true);
		}
		if (this.Cords.transform.position.x < 392.44f)
		{
			this.Scroll.SetActive(false);
		}
		if (this.Cords.transform.position.x > 500f)
		{
			this.Scroll.SetActive(false);
		}
		if (this.Cords.transform.position.x > 392.44f && this.Cords.transform.position.x < 500f)
		{
			this.Scroll.SetActive(true);
		}
	}

	// Token: 0x04001321 RID: 4897
	public GameObject Scroll;

	// Token: 0x04001322 RID: 4898
	public GameObject Cords;
}
