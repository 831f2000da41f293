/*
 * Caches whichever SpriteRenderer or Image is present, optionally schedules the object's
 * destruction after destroyIn seconds, and after startFadeIn seconds eases the colours toward
 * fadeToThis every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeAndDestroy : MonoBehaviour
{
    public float fadeSpeed = 3;
    public float startFadeIn = 2;

    public Color fadeToThis;

    public bool destroy;
    public float destroyIn = 5;

    private SpriteRenderer sprite;
    private Image image;
    
    void Awake()
    {
        if (GetComponent<SpriteRenderer>() != null)
        {
            sprite = GetComponent<SpriteRenderer>();
        }

        if (GetComponent<Image>() != null)
        {
            image = GetComponent<Image>();
        }

        if (destroy)
        {
            // The destroy timer starts in Awake, independent of the fade delay, so the object can
            // be removed before the fade completes.
            Destroy(gameObject, destroyIn);
        }

        Invoke("Fade", startFadeIn);
    }

    void Fade()
    {
        fade = true;
    }

    private bool fade;
    void Update()
    {
        if (fade)
        {
            // When a component is absent its default colour is eased but never written back, so
            // only the components that exist change.
            Color spriteColor = new Color();
            Color imageColor = new Color();
            
            if (sprite != null)
            {
                 spriteColor = sprite.color;
            }
            
            if (image != null)
            {
                 imageColor = image.color;
            }
            
            spriteColor = ExtraFunctions.LerpColour(spriteColor, fadeToThis, Time.deltaTime * fadeSpeed);
            imageColor = ExtraFunctions.LerpColour(imageColor, fadeToThis, Time.deltaTime * fadeSpeed);

            if (sprite != null)
            {
                sprite.color = spriteColor;
            }

            if (image != null)
            {
                image.color = imageColor;
            }
        }
    }
}
