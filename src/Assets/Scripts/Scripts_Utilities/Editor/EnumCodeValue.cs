/*
 * A serializable name/number pair used as one enum entry, with CodeValue producing its source
 * line. The class method and the interface extension decide conflicts by the same name-or-number
 * test.
 */
using System;
using UnityEngine;

namespace VelsaVel.Utilities
{
    [Serializable]
    public class EnumCodeValue : IEnumCodeValue
    {
        [SerializeField] private string name;
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        [SerializeField] private int number;
        public int Number
        {
            get { return number; }
            set { number = value; }
        }

        /// <summary>
        /// For name "Fire" and number 3 this yields a tab, the name after RemoveSpecialCharacters,
        /// then " = 3,"; the trailing comma is legal even on the last enum member.
        /// </summary>
        public string CodeValue
        {
            get { return "\t" + name.RemoveSpecialCharacters() + " = " + number + ","; }
        }

        public EnumCodeValue(string name, int number)
        {
            this.name = name;
            this.number = number;
        }

        public EnumCodeValue(IEnumCodeValue enumCodeValue)
        {
            name = enumCodeValue.GetName();
            number = enumCodeValue.GetNumberValue();
        }

        public void SetNumber(int value)
        {
            number = value;
        }

        /// <summary>
        /// An ordinal, case-sensitive name match or an equal number; either one alone is a
        /// conflict.
        /// </summary>
        public bool IsConflicting(EnumCodeValue compare)
        {
            return name.Equals(compare.name) || number.Equals(compare.number);
        }

        public string GetName()
        {
            return name;
        }

        public int GetNumberValue()
        {
            return number;
        }
    }
}
