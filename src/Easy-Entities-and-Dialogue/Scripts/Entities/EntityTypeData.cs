/*
 * Kill tally for one entity type, kept twice: once split by source item and once by damage type.
 * The constructor seeds both lists with the same first count, and IncreaseCounter adds the same
 * amount to both, so their sums stay equal. Each key gets at most one counter, because the
 * increase methods merge into an existing counter before they append a new one. GetTotalCount
 * reads only the source counters.
 */
using System.Collections.Generic;
using UnityEngine;
using VelsaVel.Utilities;

namespace VelsaVel.EasyEntities
{
    [System.Serializable]
    public class EntityTypeData
    {
        /// <summary>
        /// Kills credited to one source item; ListElementName renders, for example, "[NULL] x 3".
        /// </summary>
        [System.Serializable]
        protected class Counter
        {
            public EasyInventory.ItemNameID source = EasyInventory.ItemNameID.NULL;
            public int value = 0;

            internal string ListElementName
            {
                get { return $"[{source}] x {value}"; }
            }
            public Counter(EasyInventory.ItemNameID source, int value)
            {
                this.source = source;
                this.value = value;
            }
        }
        [System.Serializable]
        protected class TypeCounter
        {
            public DamageType type = DamageType.Default;
            public int value = 0;

            internal string ListElementName
            {
                get { return $"[{type}] x {value}"; }
            }
            public TypeCounter(DamageType type, int value)
            {
                this.type = type;
                this.value = value;
            }
        }


        public EntityNameID nameID = EntityNameID.NULL;

        internal string ListElementName
        {
            get { return $"[{nameID}] x {TotalCount}"; }
        }
        protected int TotalCount
        {
            get { return GetTotalCount(); }
        }


        private List<Counter> counters = new List<Counter>();
        private List<TypeCounter> typeCounters = new List<TypeCounter>();

        public EntityTypeData() { }
        public EntityTypeData(EntityNameID nameID, int killCount, EasyInventory.ItemNameID source, DamageType type)
        {
            this.nameID = nameID;
            counters.Add(new Counter(source, killCount));
            typeCounters.Add(new TypeCounter(type, killCount));
        }


        /// <summary>
        /// Adds a counter's value once for every matching entry in sources, so a source listed
        /// twice counts twice. Example: counters A:2 and B:1 with sources (A, A) give 4; no sources
        /// give 0.
        /// </summary>
        public int GetCount(params EasyInventory.ItemNameID[] sources)
        {
            int count = 0;
            if (!counters.IsNullOrEmpty())
                foreach (var counter in counters)
                    if (counter != null)
                    {
                        foreach (var item in sources)
                            if (counter.source == item)
                                count += counter.value;
                    }
            return count;
        }
        /// <summary>
        /// Same matching rule as the source overload, applied to damage-type counters.
        /// </summary>
        public int GetCount(params DamageType[] types)
        {
            int count = 0;
            if (!typeCounters.IsNullOrEmpty())
                foreach (var counter in typeCounters)
                    if (counter != null)
                    {
                        foreach (var type in types)
                            if (counter.type == type)
                                count += counter.value;
                    }
            return count;
        }
        public int GetTotalCount()
        {
            int count = 0;
            counters?.ForEach(counter => 
            {
                count += counter.value; 
            });
            return count;
        }


        /// <summary>
        /// The parameter defaults are the enums' zero values.
        /// </summary>
        public void IncreaseCounter(int amount = 1, EasyInventory.ItemNameID source = default, DamageType type = default)
        {
            IncreaseSourceCounter(amount, source);
            IncreaseTypeCounter(amount, type);
        }


        /// <summary>
        /// Replaces a null or empty list with a new one, then adds to the counter with the same
        /// source, or appends one. Example: [A x2] plus 1 from A gives [A x3]; plus 1 from B gives
        /// [A x3, B x1].
        /// </summary>
        protected void IncreaseSourceCounter(int amount, EasyInventory.ItemNameID source)
        {
            if (counters.IsNullOrEmpty())
                counters = new List<Counter>();

            foreach (var counter in counters)
                if (counter.source == source)
                {
                    counter.value += amount;
                    return;
                }
            counters.Add(new Counter(source, amount));
        }
        /// <summary>
        /// Same merge-or-append rule, keyed by damage type.
        /// </summary>
        protected void IncreaseTypeCounter(int amount, DamageType type)
        {
            if (typeCounters.IsNullOrEmpty())
                typeCounters = new List<TypeCounter>();

            foreach (var counter in typeCounters)
                if (counter.type == type)
                {
                    counter.value += amount;
                    return;
                }
            typeCounters.Add(new TypeCounter(type, amount));
        }
    }
}
