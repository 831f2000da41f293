/*
 * Wraps Unity's Debug logging so that messages in the editor become large, bold, palette-coloured
 * rich text through the BCS string extension, while other builds log the plain text. It also
 * builds count-based messages that report how many named scripts were found.
 */
using UnityEngine;

public static class CDebug
{
	public static void LogWarning(string warning)
	{
		// Outside the editor the raw string is logged, so player logs carry no markup tags.
		if (Application.isEditor) Debug.LogWarning(warning.BCS(CColor.warning, 16)); else Debug.LogWarning(warning);
	}

	public static void LogWarning(string warning, Object traceObject)
	{
		if (Application.isEditor) Debug.LogWarning(warning.BCS(CColor.warning, 16), traceObject); else Debug.LogWarning(warning, traceObject);
	}

	public static void LogError(string error)
	{
		if (Application.isEditor) Debug.LogWarning(error.BCS(CColor.error, 16)); else Debug.LogWarning(error);
	}

	public static void LogError(string error, Object traceObject)
	{
		if (Application.isEditor) Debug.LogWarning(error.BCS(CColor.error, 16), traceObject); else Debug.LogWarning(error, traceObject);
	}

	public static void LogFoundAndFixed(int objectsFound, string objectName)
	{
		// Zero is shown in light lime, one uses singular wording, and larger counts print the
		// number with plural wording. A negative count matches no branch and logs nothing.
		if (objectsFound == 0) Debug.Log(("No '" + objectName + "' scripts were found!").BCS(CColor.lightLime, 20));
		else if (objectsFound == 1) Debug.Log(("1 '" + objectName + "' script was found and fixed!").BCS(CColor.orange, 20));
		else if (objectsFound > 1) Debug.Log((objectsFound.ToString() + " '" + objectName + "' scripts were found and fixed!").BCS(CColor.orange, 20));
	}

	public static void LogFound(int objectsFound, string objectName)
	{
		if (objectsFound == 0) Debug.Log(("No '" + objectName + "' scripts were found!").BCS(CColor.lightLime, 20));
		else if (objectsFound == 1) Debug.Log(("1 '" + objectName + "' script was found!").BCS(CColor.orange, 20));
		else if (objectsFound > 1) Debug.Log((objectsFound.ToString() + " '" + objectName + "' scripts were found!").BCS(CColor.orange, 20));
	}
}
