using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityStandIn;

namespace Start
{
    /// <summary>The editor's part for the enum generators of the start's databases (dotnet run --project start --
    /// --generate-enums DIR): the inspector's Generate button of each generator, with the asset's folder. Outside the
    /// editor an asset's folder is "" (the current folder), so the current folder is set to DIR.</summary>
    public static class Enums
    {
        public static int Generate(string folder)
        {
            Engine.Reset();
            Assets.Register();
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
            const BindingFlags fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (var name in new[] { "dialogue-database", "entity-database", "item-settings-manager" })
            {
                var asset = Resources.Load<ScriptableObject>(name);
                if (asset == null) { Console.WriteLine("[start] no " + name + " to generate from"); continue; }
                // the inspector validates the asset it shows (the databases keep it as their instance)
                asset.GetType().GetMethod("OnValidate", fields)?.Invoke(asset, null);
                foreach (var f in asset.GetType().GetFields(fields))
                    f.FieldType.GetMethod("GenerateEnumCode", fields)?.Invoke(f.GetValue(asset), null);
            }
            return 0;
        }
    }
}
