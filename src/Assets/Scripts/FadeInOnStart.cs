/*
 * Starts the Image opaque black and, after startFadeIn seconds, eases its alpha toward 0 each
 * frame, closing about deltaTime * 0.5 of the remaining gap per frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeInOnStart : MonoBehaviour
{
    private Image image;
    private Color newColor;

    private void Start()
    {
        image = GetComponent<Image>();
        image.color = new Color(0, 0, 0, 1);
        newColor = new Color(0, 0, 0, 1);
        Invoke("StartFade", startFadeIn);
    }

    public float startFadeIn = 0.1f;
    bool started;
        
    private void StartFade()
    {
        started = true;
    }

    void Update()
    {
        if (started)
        {
            newColor.a = Mathf.Lerp(newColor.a, 0, Time.deltaTime * 0.5f);
            image.color = newColor;
        }
    }
}
