/*
 * Serializable base for editor-configured enum generators: a subclass supplies the entries and
 * output folder, and GenerateEnumCode checks them for clashes, sorts them and hands them to
 * CodeGenerator. Conflict state lives in a field that CheckForConflicts sets and GenerateEnumCode
 * reads right after.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace VelsaVel.Utilities
{
    [Serializable]
    public abstract class CustomEnumGeneratorBase
    {
        [SerializeField] internal bool generatedInNamespace = true;
        [SerializeField] protected string namespaceValue = "VelsaVel.";
        /// <summary>
        /// Null when namespacing is off, which makes CodeGenerator skip the namespace block.
        /// </summary>
        internal string Namespace => generatedInNamespace ? namespaceValue : null;
        [SerializeField] internal string generatedName = "MyEnumType";
        internal string FileNamePreview => Namespace + (Namespace != null ? "." : "") + generatedName;
        protected abstract string GeneratedFilePath { get; }
        protected abstract IEnumCodeValue[] Values { get; }
        /// <summary>
        /// Builds a fresh copy of the subclass's Values on each access, keeping only each entry's
        /// name and number.
        /// </summary>
        internal EnumCodeValue[] EnumValues
        {
            get
            {
                EnumCodeValue[] codeValues = new EnumCodeValue[Values.Length];
                for (int i = 0; i < Values.Length; i++)
                {
                    codeValues[i] = new EnumCodeValue(Values[i].GetName(), Values[i].GetNumberValue());
                }
                return codeValues;
            }
        }
        protected bool areAnyEnumValuesConflicting;
        internal bool AreAnyEnumValuesConflicting => areAnyEnumValuesConflicting;
        public CustomEnumGeneratorBase(string generatedName)
        {
            this.generatedName = generatedName;
        }
        public CustomEnumGeneratorBase(string namespaceName, string generatedName)
        {
            namespaceValue = namespaceName;
            this.generatedName = generatedName;
        }

        /// <summary>
        /// Compares every ordered pair of distinct indices, so n entries cost up to n·(n−1) checks,
        /// and stops at the first pair IsConflicting flags. A null or empty set counts as
        /// conflict-free.
        /// </summary>
        protected void CheckForConflicts()
        {
            if (!Values.IsNullOrEmpty())
            {
                for (int i = 0; i < Values.Length; i++)
                {
                    for (int j = 0; j < Values.Length; j++)
                    {
                        if (!i.Equals(j) && Values[i].IsConflicting(Values[j]))
                        {
                            areAnyEnumValuesConflicting = true;
                            return;
                        }
                    }
                }
            }
            areAnyEnumValuesConflicting = false;
        }
        protected abstract void TryResolveConflicts();
        internal void GenerateEnumCode()
        {
            CheckForConflicts();
            if (AreAnyEnumValuesConflicting)
            {
                Debug.LogError("There are conflicts in the enum values! Code will NOT generate until resolved!");
                return;
            }
            // Entries are written in ascending number order with a NULL = -1 entry first; for
            // example B = 2 and A = 0 become NULL, A, B. The NULL entry is added after the
            // conflict check, so it is not compared against the subclass's values.
            List<EnumCodeValue> enumValues = EnumValues.OrderBy(i => i.Number).ToList();
            enumValues.Insert(0, new EnumCodeValue("NULL", -1));
            CodeGenerator.GenerateEnumClass(Namespace, generatedName, GeneratedFilePath, enumValues.ToArray());
        }
    }
}
