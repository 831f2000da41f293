/*
 * Marks a scene object for the save system: Awake adds it to the save registry and, if
 * keepSceneLoaded is set, to the collider-loader list, and destruction can record it as destroyed.
 */
using VelsaVel.Utilities;
using System;
using UnityEngine;

public class BaseGameObejct : MonoBehaviour
{
    public string guid = ExtraFunctions.NewGUID();

    [Space(4)]
    public bool register = true;
    public bool registerPosition = true;

    public bool registerDestroy;

    [Space(10)]
    public bool keepSceneLoaded;

    internal void GenerateNewGUID()
    {
        // Undo is recorded before guid is overwritten, so the previous identifier can be restored.
        EditorUndo.RecordUndo(this);
        guid = Guid.NewGuid().ToString();
    }

    #region Unity Functions
    private void Awake()
    {
        if (register)
            BaseGameObjectsManager.Register(this);

        if (keepSceneLoaded)
        {
            gameObject.name += " - loader";
            PerformanceHandler.RegisterColliderLoader(gameObject);
        }
    }
    private void OnDestroy()
    {
        if (registerDestroy)
            BaseGameObjectsManager.RegisterAsDestroyed(this);

        // Runs whether or not keepSceneLoaded was set in Awake.
        PerformanceHandler.DeregisterColliderLoader(gameObject);
    }
    #endregion
}
