using System.Collections.Generic;
using UnityEngine;
using System;
using VelsaVel.Utilities;

/// <summary>
/// Automatically loads savable stats upon start up.
/// </summary>
public class QuickSaveEntityManager : MonoBehaviour
{
    protected static QuickSaveEntityManager instance;
    protected static QuickSaveEntityManager SafeInstance
    {
        get
        {
            if (instance == null)
            {
                // Created on first use and kept across scene loads. The name becomes
                // "quick-save-entity-manager".
                instance = new GameObject(nameof(QuickSaveEntityManager).AddSpacesBetweenCapitals().ToLower().Replace(" ", "-")).AddComponent<QuickSaveEntityManager>();
                DontDestroyOnLoad(instance.gameObject);
            }
            return instance;
        }
    }

    protected List<QuickSaveEntity.SafeContainer> quickSaveEntities = new List<QuickSaveEntity.SafeContainer>();

    public static void Register(QuickSaveEntity entity)
    {
        if (entity != null && !SafeInstance.quickSaveEntities.Contains(entity))
        {
            SafeInstance.quickSaveEntities.Add(entity);
        }
    }

    public static void Deregister(QuickSaveEntity entity)
    {
        // Uses the field, not SafeInstance, so deregistering during teardown does not create a new
        // manager.
        if (instance != null && entity != null )
        {
            instance.quickSaveEntities.Remove(entity);
        }
    }

    internal static Data GetSaveData()
    {
        return new Data(SafeInstance);
    }

    internal static void ApplySaveData(Data data)
    {
        data?.Apply(SafeInstance);
    }

    [Serializable]
    public class Data
    {
        // time stamp to apply between.
        protected DateTime timeStamp;

        // Save data of individual additional components.
        private List<QuickSaveEntity.Data> quickSaveEntities;

        /// <summary>
        /// Constructor for saving data.
        /// </summary>
        /// <param name="instance"> Container with the data to gather data from. </param>
        public Data(QuickSaveEntityManager instance)
        {
            timeStamp = DateTime.Now;
            if (instance != null)
            {
                // With a null instance the list stays null, and Apply then does nothing.
                quickSaveEntities = instance.quickSaveEntities.GetData();
            }
        }

        /// <summary>
        /// Apply a start call after loading from a file.
        /// </summary>
        /// <param name="instance"> Reference to apply data to. </param>
        public void Apply(QuickSaveEntityManager instance)
        {
            // Nothing is applied when either the live entities or the saved records are empty.
            if (instance != null && !instance.quickSaveEntities.IsNullOrEmpty() && !quickSaveEntities.IsNullOrEmpty())
            {
                float secondsSincePreviousUnload = timeStamp != default ? (float)(DateTime.Now - timeStamp).TotalSeconds : 0f;
                // isFromScene is false, so only entities not rooted under a BaseScene accept this
                // data.
                quickSaveEntities?.TryApplyAllData(instance.quickSaveEntities, secondsSincePreviousUnload, false);
            }
        }
    }
}
