/*
 * Reads and writes the QuickSave-marked fields of a MonoBehaviour through reflection.
 * GetSaveVariables takes a snapshot of each marked field whose value BinaryFormatter can serialize
 * and logs an error for the rest. SetSaveVariables writes such snapshots back into the fields of
 * the same name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public static class QuickSaveWorker
{
	public static List<QuickSaveVariable> GetSaveVariables(MonoBehaviour data)
	{
		List<QuickSaveVariable> list = new List<QuickSaveVariable>();
		// Returns public and non-public instance fields, including inherited public ones; private
		// fields declared on base classes are not returned.
		FieldInfo[] fields = data.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		for (int i = 0; i < fields.Length; i++)
		{
			if (Attribute.GetCustomAttribute(fields[i], typeof(QuickSaveAttribute)) is QuickSaveAttribute attributeData)
			{
				QuickSaveVariable item = new QuickSaveVariable(attributeData, fields[i], data);
				if (IsSerializable(item.variable))
				{
					list.Add(item);
				}
				else
				{
					Debug.LogError("The variable '" + fields[i].Name + "' in class '" + data.GetType().FullName + "' is not serializable!", data);
				}
			}
		}
		return list;
	}

	public static void SetSaveVariables(List<QuickSaveVariable> variables, MonoBehaviour data)
	{
		FieldInfo[] fields = data.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
		List<FieldInfo> list = new List<FieldInfo>();
		for (int i = 0; i < fields.Length; i++)
		{
			if (Attribute.GetCustomAttribute(fields[i], typeof(QuickSaveAttribute)) is QuickSaveAttribute attributeData && IsSerializable(attributeData.GetType()))
			{
				list.Add(fields[i]);
			}
		}
		foreach (QuickSaveVariable variable in variables)
		{
			if (variable == null)
			{
				continue;
			}
			for (int j = 0; j < list.Count; j++)
			{
				// Matches on the field's own name, not on saveVariableName. The first match wins,
				// and snapshots with no matching field are ignored.
				if (variable.rawVariableName == list[j].Name)
				{
					list[j].SetValue(data, variable.variable);
					break;
				}
			}
		}
	}

	private static bool IsSerializable(object obj)
	{
		// Serializes the whole object graph into memory and returns false on any exception, so a
		// large value costs a full serialization just to be checked.
		MemoryStream serializationStream = new MemoryStream();
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		try
		{
			binaryFormatter.Serialize(serializationStream, obj);
		}
		catch
		{
			return false;
		}
		return true;
	}
}
