/*
 * Marks point A for the boar: entering this trigger sets AtA on its PassiveBoarController, and
 * leaving clears it. Contacts from other objects change nothing.
 */
using UnityEngine;

public class AtPointABoar : MonoBehaviour
{
    public GameObject Boar;

    private PassiveBoarController boarController;

    private void Awake()
    {
        boarController = Boar.GetComponent<PassiveBoarController>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == Boar)
        {
            boarController.AtA = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == Boar)
        {
            boarController.AtA = false;
        }
    }
}
