/*
 * Saves and restores single Animator parameters by name. Each entry keeps a value of the one type
 * chosen by paramType: SaveData reads it from an Animator and LoadData writes it back.
 * ExtensionsAP applies this to whole lists or arrays of entries.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AnimatorParameter
{
    public string parameterName = "";
    public ParameterType paramType;

    /// <summary>
    /// Only the field matching paramType is read or written, and the other two keep what they held,
    /// so changing paramType after a save loads a value that was never saved.
    /// </summary>
    [SerializeField] private bool boolValue;
    [SerializeField] private float floatValue;
    [SerializeField] private int intValue;

    public void LoadData(Animator anim)
    {
        // Any paramType other than Bool, Float and Int matches no case, so nothing is set;
        // SaveData behaves the same way.
        switch (paramType)
        {
            case ParameterType.Bool:
                anim.SetBool(parameterName, boolValue);
                break;
            case ParameterType.Float:
                anim.SetFloat(parameterName, floatValue);
                break;
            case ParameterType.Int:
                anim.SetInteger(parameterName, intValue);
                break;
        }
    }
    public void SaveData(Animator anim)
    {
        switch (paramType)
        {
            case ParameterType.Bool:
                boolValue = anim.GetBool(parameterName);
                break;
            case ParameterType.Float:
                floatValue = anim.GetFloat(parameterName);
                break;
            case ParameterType.Int:
                intValue = anim.GetInteger(parameterName);
                break;
        }
    }
}

public static class ExtensionsAP
{
    /// <summary>
    /// Null entries are skipped, but a null list or array throws a NullReferenceException as soon
    /// as foreach starts; the other three overloads behave the same way.
    /// </summary>
    public static void SaveAll(this List<AnimatorParameter> list, Animator anim)
    {
        foreach (AnimatorParameter param in list)
        {
            if (param != null)
                param.SaveData(anim);
        }
    }
    public static void LoadAll(this List<AnimatorParameter> list, Animator anim)
    {
        foreach (AnimatorParameter param in list)
        {
            if (param != null)
                param.LoadData(anim);
        }
    }

    public static void SaveAll(this AnimatorParameter[] array, Animator anim)
    {
        foreach (AnimatorParameter param in array)
        {
            if (param != null)
                param.SaveData(anim);
        }
    }
    public static void LoadAll(this AnimatorParameter[] array, Animator anim)
    {
        foreach (AnimatorParameter param in array)
        {
            if (param != null)
                param.LoadData(anim);
        }
    }
}
