/*
 * Looks up the SlugController of the assigned Slug in Awake and compares each object entering or
 * leaving this trigger against that slug.
 */
using UnityEngine;

public class AtSlugA : MonoBehaviour
{
    public GameObject Slug;

    private SlugController slugController;

    private void Awake()
    {
        slugController = Slug.GetComponent<SlugController>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == Slug)
        {
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == Slug)
        {
        }
    }
}
