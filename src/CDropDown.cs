/*
 * Keeps one option object visible out of a list by polling every 0.05 s and activating only
 * selectedOption.
 */
using UnityEngine;
using System.Collections.Generic;

public class CDropdown : MonoBehaviour
{
    public List<GameObject> dropdownOptions = new List<GameObject>();
    public GameObject selectedOption;

    public int value
    {
        get
        {
            // The setter throws for an index outside the list.
            return dropdownOptions.GetIndex(selectedOption);
        }
        set
        {
            selectedOption = dropdownOptions[value];
        }
    }

    void Awake()
    {
        this.InvokeRepeating("Check", 0.05f, 0.05f);
    }

    void Check()
    {
        foreach(GameObject go in dropdownOptions)
        {
            if(go != null)
            {
                go.SetActiveSafe(go == selectedOption);
            }
        }
    }
}
