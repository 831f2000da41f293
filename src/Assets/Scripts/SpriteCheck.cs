/*
 * Each frame activates the copiers only while this object's SpriteRenderer or UI Image shows
 * activeSprite, and deactivates them otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteCheck : MonoBehaviour
{
    SpriteRenderer renderer1;
    Image renderer2;
    public Sprite activeSprite;
    public GameObject[] copiers;

    void Awake()
    {
        renderer1 = GetComponent<SpriteRenderer>();
        renderer2 = GetComponent<Image>();
    }
    void Update()
    {
        copiers.SetActiveSafe(active);
    }

    bool active
    {
        get
        {
            // Either component may be missing; a null one is skipped, and having neither yields
            // false.
            if (renderer1 != null && renderer1.sprite == activeSprite)
                return true;
            if (renderer2 != null && renderer2.sprite == activeSprite)
                return true;

            return false;
        }
    }
}
