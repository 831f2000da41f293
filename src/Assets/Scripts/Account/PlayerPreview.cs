/*
 * Keeps a preview camera facing the player from whichever side they face, and turns its render
 * into account preview images. Update compares Player.instance.facingRight with the cached
 * direction and moves the camera to one of two fixed local poses only when it changes.
 * SavePreviewImage runs a coroutine that holds the player in idle, renders, and writes a PNG under
 * the current account's data path. The loaders return a live render when a camera instance exists,
 * otherwise that PNG, otherwise a bundled default.
 */
using System.Collections;
using System.IO;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class PlayerPreview : MonoBehaviour
{
	private class PreviewTransformData
	{
		public Vector3 localPosition;

		public Vector3 localEulerAngles;

		public void Assign(GameObject obj)
		{
			obj.transform.localPosition = localPosition;
			obj.transform.localEulerAngles = localEulerAngles;
		}

		public PreviewTransformData(Vector3 localPosition, Vector3 localEulerAngles)
		{
			this.localPosition = localPosition;
			this.localEulerAngles = localEulerAngles;
		}
	}

	/// <summary>
	/// Set in Awake. While it is null, SavePreviewImage does nothing and the loaders read from
	/// disk.
	/// </summary>
	private static PlayerPreview instance;

	/// <summary>
	/// Starts as None so the first Update always applies a pose.
	/// </summary>
	private Direction2D direction = Direction2D.None;

	private const string defaultImageResourcePath = "default_account_preview";

	/// <summary>
	/// Euler (180, 0, 180) is the same orientation as a 180° turn about y, so this pose sits at z =
	/// +1 looking back toward -z, opposite leftData.
	/// </summary>
	private static readonly PreviewTransformData rightData = new PreviewTransformData(new Vector3(-0.04f, -0.04f, 1f), new Vector3(180f, 0f, 180f));

	private static readonly PreviewTransformData leftData = new PreviewTransformData(new Vector3(-0.04f, -0.04f, -1f), new Vector3(0f, 0f, 0f));

	public Shader previewShader;

	private new Camera camera;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		SetCameraUp();
	}

	private void Update()
	{
		AlignCamera();
	}

	private void AlignCamera()
	{
		if (Player.instance != null)
		{
			if (Player.instance.facingRight && direction != Direction2D.Right)
			{
				ChangeDirection(Direction2D.Right);
			}
			else if (!Player.instance.facingRight && direction != Direction2D.Left)
			{
				ChangeDirection(Direction2D.Left);
			}
		}
	}

	private void ChangeDirection(Direction2D newDirection)
	{
		direction = newDirection;
		if (newDirection == Direction2D.Right)
		{
			rightData.Assign(base.gameObject);
		}
		else if (newDirection == Direction2D.Left)
		{
			leftData.Assign(base.gameObject);
		}
	}

	private void SetCameraUp()
	{
		camera = GetComponent<Camera>();
		// Each object is drawn with the previewShader subshader whose RenderType tag matches its
		// own.
		camera.SetReplacementShader(previewShader, "RenderType");
	}

	private Texture2D GetPreviewTexture2D()
	{
		// Needs SetCameraUp to have run and a target texture on the camera. ReadPixels copies from
		// RenderTexture.active, which is cleared again afterwards.
		RenderTexture targetTexture = instance.camera.targetTexture;
		instance.camera.Render();
		RenderTexture.active = targetTexture;
		Texture2D texture2D = new Texture2D(targetTexture.width, targetTexture.height, TextureFormat.RGBA32, mipChain: false);
		texture2D.ReadPixels(new Rect(0f, 0f, targetTexture.width, targetTexture.height), 0, 0);
		texture2D.Apply();
		RenderTexture.active = null;
		return texture2D;
	}

	public static void SavePreviewImage()
	{
		if (instance != null)
		{
			instance.StartCoroutine(instance.SavePreviewImageWork());
		}
	}

	private IEnumerator SavePreviewImageWork()
	{
		if (Player.instance != null)
		{
			Player.instance.SetAnimatorIdleInstant(true);
			// Two end-of-frame waits let the idle pose set above be drawn before the capture.
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			byte[] bytes = instance.GetPreviewTexture2D().EncodeToPNG();
			File.WriteAllBytes(GetPreviewImagePath(SData.currentAccount), bytes);
			Player.instance.SetAnimatorIdleInstant(false);
		}
	}

	public static Texture2D LoadCurrentAccountPreviewImage()
	{
		return LoadSpecificAccountPreviewImage(SData.currentAccount);
	}

	public static Texture2D LoadSpecificAccountPreviewImage(int account)
	{
		if (instance != null)
		{
			return instance.GetPreviewTexture2D();
		}
		if (File.Exists(GetPreviewImagePath(account)))
		{
			// LoadImage resizes the texture to the PNG's size, so 4x4 is only a starting size.
			Texture2D texture2D = new Texture2D(4, 4);
			texture2D.LoadImage(File.ReadAllBytes(GetPreviewImagePath(account)));
			return texture2D;
		}
		return Resources.Load(defaultImageResourcePath) as Texture2D;
	}

	private static string GetPreviewImagePath(int account)
	{
		return SData.SpecificAccountDataPath(account) + "account_preview.png";
	}
}
