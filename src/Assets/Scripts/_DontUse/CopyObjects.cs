/*
 * Polls every 0.005 s and sets this object active when any, or all, of copyObjects count as active
 * under copyType, depending on activeType.
 */
using UnityEngine;

public class CopyObjects : MonoBehaviour
{
    public enum ActiveOption { AnyActive, AllActive }
    public ActiveOption activeType;
    public ActiveType copyType;
    [Space(10)] public GameObject[] copyObjects;
    void Awake()
    {
        InvokeRepeating("Work", 0.005f, 0.005f);
    }
    private void Work()
    {
        switch (activeType)
        {
            case ActiveOption.AnyActive:
                this.gameObject.SetActiveSafe(copyObjects.AnyActive(copyType));
                break;
            case ActiveOption.AllActive:
                this.gameObject.SetActiveSafe(copyObjects.AllActive(copyType));
                break;
        }
    }
}
