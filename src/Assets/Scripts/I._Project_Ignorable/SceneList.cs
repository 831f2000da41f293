/*
 * A ScriptableObject holding scene names. It is loaded once from Resources by the name SceneList
 * and cached in a static field for GetNames. Exists ignores the list and asks Unity whether a
 * scene by that name can be loaded.
 */
using UnityEngine;

public class SceneList : ScriptableObject
{
	#region Static
	private static SceneList instance = null;

	private const string assetName = "SceneList";

	private const string assetEditorPath = "Assets/random_assets/Resources/";
	private const string fullAssetEditorPath = assetEditorPath + assetName + ".asset";
	#endregion

	#region Public
	public string[] sceneNames = new string[0];
	#endregion

	#region Private
	private void Sync()
	{
	}
	#endregion

	#region Static
	#region Public
	public static string[] GetNames()
	{
		if(instance == null)
		{
			instance = Resources.Load<SceneList>(assetName);
		}

		// Returns the asset's own array, so every caller shares the same instance.
		return instance.sceneNames;
	}

	public static bool Exists(string sceneName)
	{
		return Application.CanStreamedLevelBeLoaded(sceneName);
	}
	#endregion
	#endregion
}
