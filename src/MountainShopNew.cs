/*
 * Replaces the normal shop conversation with a five-step nails errand while Mclean's active quest
 * index is 1. Otherwise it defers to BasicShop. Step 2 gives the item and hides the bag of nails
 * in the scene, and step 4 destroys the bag and closes through EnableBar.
 */
using UnityEngine;

public class MountainShopNew : BasicShop
{
    [Space(10f)]
    [SerializeField]
    private string nailsD1 = "I'm here to pick up a bag of nails for Master Mclean.";

    [SerializeField]
    private string nailsD2 = "Oh, here you are.";

    [SerializeField]
    private string nailsD3 = "The elevator was broken... Tell the Master we <b><i>couldn’t</i></b> deliver them - I promise!";

    [Space(6f)]
    [SerializeField]
    private GameObject bagOfNails;

    private bool IsBagOfNailsQuestActive
    {
        // Both references are checked first, so a destroyed bag or a missing Mclean falls back to
        // the normal shop, which also means the errand runs only once.
        get
        {
            if ((bool)bagOfNails && (bool)Mclean.instance)
            {
                return Mclean.instance.ActiveQuestIndex == 1;
            }
            return false;
        }
    }

    protected override void OnInteract()
    {
        if (IsBagOfNailsQuestActive)
        {
            switch (D)
            {
            case 0:
                ChangeDialogue(1, openDialogue, owner);
                break;
            case 1:
                ChangeDialogue(2, nailsD1);
                break;
            case 2:
                ChangeDialogue(3, nailsD2, owner);
                ChangeItems(24, 1, Actions.Give);
                // Hidden here but destroyed only at step 4; after that the property above reads
                // false.
                bagOfNails.SetActive(value: false);
                break;
            case 3:
                ChangeDialogue(4, nailsD3, Speaker.MountainShopOwner);
                break;
            case 4:
                Destroy(bagOfNails);
                EnableBar(0, useHeintonsCell: false);
                break;
            }
        }
        else
        {
            base.OnInteract();
        }
    }
}
