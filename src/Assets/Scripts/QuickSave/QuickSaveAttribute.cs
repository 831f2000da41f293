/*
 * Marks fields for quick saving into a chosen QuickSaveFile, and QuickSaveVariable takes a
 * snapshot of one marked field's value when it is built.
 */
using System;
using System.Reflection;
using UnityEngine;

public class QuickSaveAttribute : PropertyAttribute
{
	public readonly QuickSaveFile saveFile;

	public readonly string variableSaveName = "";

	public QuickSaveAttribute(QuickSaveFile saveFile)
	{
		this.saveFile = saveFile;
	}

	public QuickSaveAttribute(QuickSaveFile saveFile, string variableSaveName)
	{
		this.saveFile = saveFile;
		this.variableSaveName = variableSaveName;
	}
}
[Serializable]
public class QuickSaveVariable
{
	public readonly QuickSaveFile saveFile;

	public readonly string rawVariableName;

	public readonly string saveVariableName;

	public readonly object variable;

	public QuickSaveVariable(QuickSaveAttribute attributeData, FieldInfo fieldData, UnityEngine.Object instance)
	{
		saveFile = attributeData.saveFile;
		rawVariableName = fieldData.Name;
		// An empty save name falls back to the field name: a field hp saved with "" is stored as
		// hp, and with "health" it is stored as health.
		saveVariableName = ((attributeData.variableSaveName != "") ? attributeData.variableSaveName : fieldData.Name);
		variable = fieldData.GetValue(instance);
	}
}
