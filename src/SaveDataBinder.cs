/*
 * Limits what a BinaryFormatter may deserialize to the types given at construction. BindToType
 * throws a SerializationException for any type that cannot be resolved or is not listed, so every
 * type in a save file must be passed in, List<bool> included.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

sealed class SaveDataBinder : SerializationBinder
{
    readonly HashSet<Type> allowedTypes;

    public SaveDataBinder(params Type[] allowed)
    {
        this.allowedTypes = new HashSet<Type>(allowed);
    }

    public override Type BindToType(string assemblyName, string typeName)
    {
        Type type = Type.GetType(typeName + ", " + assemblyName);
        if (type == null || !this.allowedTypes.Contains(type))
        {
            throw new SerializationException("Unexpected type in save data: " + typeName);
        }
        return type;
    }
}
