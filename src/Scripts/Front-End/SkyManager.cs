using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// dynamically changes properties on entities based on veracity actions (sky colour)
/// </summary>
public class SkyManager : MonoBehaviour
{
    #region Singleton
    /// <summary>
    /// Created lazily by Register. Deregister never creates it.
    /// </summary>
    protected static SkyManager instance;
    protected static SkyManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("sky-manager").AddComponent<SkyManager>();
                DontDestroyOnLoad(instance.gameObject);
            }

            return instance;
        }
    }
    #endregion

    /// <summary>
    /// safely registeres an entity to the sky entities
    /// </summary>
    /// <param name="entity"></param>
    public static void Register(SkyEntity entity)
    {
        // List.Add allows duplicates, and Remove drops only one copy, so register each entity
        // once.
        Instance.entities.Add(entity);
    }

    /// <summary>
    /// safely deregisters an entity
    /// </summary>
    /// <param name="entity"></param>
    public static void Deregister(SkyEntity entity)
    {
        // Checks the field, not the property, so deregistering during teardown does not spawn a
        // new manager.
        if (instance != null)
        {
            Instance.entities?.Remove(entity);
        }
    }

    /// <summary>
    /// all registered entities
    /// </summary>
    protected List<SkyEntity> entities = new();

    // Start is called before the first frame update
    protected void Start()
    {
        // Colours are pushed every 0.2 seconds, starting 0.2 seconds after Start, not every frame.
        InvokeRepeating(nameof(CustomUpdate), 0.2F, 0.2F);
    }

    protected void CustomUpdate()
    {
        // Null entries are skipped but stay in the list.
        entities?.ForEach(entity => { entity?.UpdateValues(Sun.DaySkyColour, Sun.NightSkyColour); });
    }
}
