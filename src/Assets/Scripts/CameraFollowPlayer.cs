using UnityEngine;

// Token: 0x0200026D RID: 621
public class CameraFollowPlayer : MonoBehaviour
{
	// Token: 0x1700009A RID: 154
	// (get) Token: 0x06000EF8 RID: 3832 RVA: 0x0006CEBE File Offset: 0x0006B0BE
	protected bool IsAllowed
	{
		get
		{
			// While CameraController has control, following is suspended even if allowed is true.
			return this.allowed && !CameraController.IsBeingControlled;
		}
	}

	// Token: 0x06000EF9 RID: 3833 RVA: 0x0006CED2 File Offset: 0x0006B0D2
	private void Awake()
	{
		CameraFollowPlayer.instance = this;
	}

	// Token: 0x06000EFA RID: 3834 RVA: 0x0006CEDC File Offset: 0x0006B0DC
	private void LateUpdate()
	{
		if (this.IsAllowed)
		{
			// Camera.main is looked up every frame, so a change of main camera is picked up.
			this.cam = Camera.main.transform;
			Vector3 position = this.cam.position;
			if (this.X)
			{
				// The lerp factor is deltaTime times followSpeed. At 60 fps with speed 4 that is
				// about 0.067, so the camera closes about 6.7% of the gap each frame.
				position.x = Mathf.Lerp(position.x, this.Target.transform.position.x, Time.deltaTime * this.followSpeed);
			}
			if (this.Y)
			{
				position.y = Mathf.Lerp(position.y, this.Target.transform.position.y, Time.deltaTime * this.followSpeed);
			}
			// z is always pinned to -10, whatever the target's depth.
			this.cam.position = new Vector3(position.x, position.y, -10f);
		}
	}

	// Token: 0x06000EFB RID: 3835 RVA: 0x0006CFCE File Offset: 0x0006B1CE
	public void FollowAllowed(bool allowed)
	{
		this.allowed = allowed;
	}

	// Token: 0x06000EFC RID: 3836 RVA: 0x0006CFD7 File Offset: 0x0006B1D7
	public void FollowIsAllowed()
	{
		this.allowed = true;
	}

	// Token: 0x06000EFD RID: 3837 RVA: 0x0006CFE0 File Offset: 0x0006B1E0
	public void FollowNotAllowed()
	{
		this.allowed = false;
	}

	// Token: 0x04001308 RID: 4872
	public static CameraFollowPlayer instance;

	// Token: 0x04001309 RID: 4873
	public bool Y;

	// Token: 0x0400130A RID: 4874
	public bool X;

	// Token: 0x0400130B RID: 4875
	public GameObject Target;

	// Token: 0x0400130C RID: 4876
	public float followSpeed = 4f;

	// Token: 0x0400130D RID: 4877
	public bool allowed = true;

	// Token: 0x0400130E RID: 4878
	private Transform cam;
}
