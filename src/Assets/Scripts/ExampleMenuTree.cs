/*
 * On wake, gathers every Image under the head, tool and weapon roots, inactive ones included, and
 * enables one randomly picked image from each group. When the picked tool's object name contains
 * "Torch", every tool image whose name contains "ITorch" is enabled as well.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MenuTree : MonoBehaviour
{
    public GameObject Head;
    public GameObject Tool;
    public GameObject Weapon;

    public Image[] headItems;
    public Image[] toolItems;
    public Image[] weaponItems;

    void Awake()
    {
        headItems = Head.GetComponentsInChildren<Image>(true);
        toolItems = Tool.GetComponentsInChildren<Image>(true);
        weaponItems = Weapon.GetComponentsInChildren<Image>(true);

        int headRand = CRandom.Range(0, headItems.Length);
        int toolRand = CRandom.Range(0, toolItems.Length);
        int weaponRand = CRandom.Range(0, weaponItems.Length);

        headItems[headRand].enabled = true;
        toolItems[toolRand].enabled = true;

        if (toolItems[toolRand].gameObject.name.Contains("Torch"))
        {
            foreach (Image e in toolItems)
            {
                if (e.gameObject.name.Contains("ITorch"))
                {
                    e.enabled = true;
                }
            }
        }

        weaponItems[weaponRand].enabled = true;

    }
}
