/*
 * Describes one entity as an ID, name, prefab and icon, and exposes the ID and a sanitized name
 * through IEnumCodeValue.
 */
using VelsaVel.Utilities;
using UnityEngine;

namespace VelsaVel.EasyEntities
{
    [System.Serializable]
    public class EntityDefinition : IEnumCodeValue
    {
        [SerializeField]
        protected int id = 1;
        [SerializeField]
        protected string name = "";
        [SerializeField]
        protected GameObject prefab;
        [SerializeField]
        protected Sprite icon;


        public int ID
        {
            get { return id; }
        }
        public string Name
        {
            get { return name; }
        }
        public string SafeName
        {
            get
            {
                // An empty or null name gives "NULL". Any other name is passed through
                // RemoveSpecialCharacters.
                if (name != null && name != "")
                    return name.RemoveSpecialCharacters();
                return "NULL";
            }
        }
        public string ListName
        {
            // For ID 3 and name "Orc", this gives "(3) Orc".
            get { return $"({ID}) {Name}"; }
        }

        public GameObject Prefab
        {
            get { return prefab; }
        }
        public Sprite Icon
        {
            get { return icon; }
        }


        public EntityDefinition() { }
        public EntityDefinition(int id, string name, Sprite icon, GameObject prefab = null)
        {
            this.id = id;
            this.name = name;
            this.icon = icon;
            this.prefab = prefab;
        }


        /// <summary>
        /// Both interface methods return derived values, SafeName and ID, rather than the raw
        /// fields.
        /// </summary>
        public string GetName()
        {
            return SafeName;
        }
        public int GetNumberValue()
        {
            return ID;
        }
    }
}
