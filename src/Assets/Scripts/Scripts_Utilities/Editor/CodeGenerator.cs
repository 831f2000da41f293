/*
 * Writes a C# enum source file from a list of name/number entries, optionally wrapped in a
 * namespace block, and logs where it was written. The folder is created first when a non-empty
 * path is given, then the file name is appended to that path.
 */
using System.IO;
using UnityEngine;

namespace VelsaVel.Utilities
{
    public static class CodeGenerator
    {
        public static void GenerateEnumClass(string customNamespace, string enumName, string filePath, params EnumCodeValue[] enumValues)
        {
            if (filePath != "" && !Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            // The file name is concatenated directly, so filePath must already end with a
            // separator; an empty filePath writes enumName.cs relative to the working directory.
            filePath += enumName + ".cs";
            using (StreamWriter streamWriter = new StreamWriter(filePath))
            {
                string enumEntryTabulation = "";
                streamWriter.WriteLine("// This file has been auto-generated and should NOT be edited directly as the changes will likely be overwritten!");
                // Inside a namespace every line gets one extra tab, on top of the tab each entry
                // already carries from CodeValue.
                if (customNamespace != null && customNamespace != "")
                {
                    streamWriter.WriteLine("namespace " + customNamespace + " {");
                    enumEntryTabulation += "\t";
                }

                streamWriter.WriteLine(enumEntryTabulation + "public enum " + enumName + " {");
                for (int i = 0; i < enumValues.Length; i++)
                {
                    streamWriter.WriteLine(enumEntryTabulation + enumValues[i].CodeValue);
                }

                streamWriter.WriteLine(enumEntryTabulation + "}");
                if (customNamespace != null && customNamespace != "")
                {
                    streamWriter.WriteLine("}");
                }
            }
            Debug.Log("Generated enum class with (" + enumValues.Length + ") values at: " + filePath);
        }
    }
}
