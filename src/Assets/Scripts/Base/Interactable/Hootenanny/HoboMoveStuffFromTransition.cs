/*
 * When the object tagged Hobo enters this trigger, it is moved to a fixed world position, and
 * HoboHome and ElfrankDude are placed at fixed positions relative to their parents.
 */
using UnityEngine;

public class HoboMoveStuffFromTransition : MonoBehaviour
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
            ElfrankDude.transform.localPosition = new Vector2(0f, 0f);
            this.Hobo.transform.position = new Vector2(456.7f, 8.06f);
            HoboHome.transform.localPosition = new Vector2(0.18f, -12.89f);
        }
    }
}
