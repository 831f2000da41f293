using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public static class EditorTools
{
	public static void RecordUndo(Object objectToUndo, string name = null)
	{
#if UNITY_EDITOR
		if (Application.isPlaying == false)
			Undo.RecordObject(objectToUndo, string.IsNullOrWhiteSpace(name) ? "" : name);
#endif
	}
}
