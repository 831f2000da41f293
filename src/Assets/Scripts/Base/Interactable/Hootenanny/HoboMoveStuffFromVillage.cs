/*
 * When the object tagged Hobo enters this trigger, it is moved to a fixed world position, while
 * HoboHome and ElfrankDude get fixed positions relative to their parents.
 */
using UnityEngine;

public class HoboMoveStuffFromVillage : MonoBehaviour
{
    public GameObject HoboHome;
    public GameObject ElfrankDude;

    private GameObject Hobo;

    void Awake()
    {
        this.Hobo = GameObject.FindGameObjectWithTag("Hobo");
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == this.Hobo)
        {
            ElfrankDude.transform.localPosition = new Vector2(6f, 12f);
            this.Hobo.transform.position = new Vector2(438f, 43.58f);
            HoboHome.transform.localPosition = new Vector2(-4.5f, -2f);
        }
    }
}
