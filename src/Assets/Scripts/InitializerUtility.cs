using UnityEngine;

namespace VelsaVel.EasyAudio
{
	/// <summary>
	/// Code executed within <see langword="this"/> class, is done so during
	/// <see href="https://docs.unity3d.com/ScriptReference/RuntimeInitializeOnLoadMethodAttribute.html">initialization</see>.
	/// </summary>
	public static class InitializerUtility
	{
		/// <summary>
		/// Method which is called before a scene is loaded for the first time in a scene session.<br />
		/// <see cref="Initialize"/> is called here, for <see langword="this"/> library, when called.
		/// </summary>
		[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
		private static void OnBeforeSceneLoadRuntimeMethod()
			=> Initialize();

		/// <summary>
		/// Method which is called at the start of <see langword="this"/> particular library's operation.
		/// </summary>
		private static void Initialize()
			=> AudioClipDatabase.OnGameStarted();
	}
}
