/*
 * Starts the Image fully transparent black and, from the first frame, eases its alpha toward 1 by
 * deltaTime * speed of the remaining gap per frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeOutOnStart : MonoBehaviour
{
    public float speed = 0.5f;
    private Image image;
    private Color newColor;

    private void Start()
    {
        image = GetComponent<Image>();
        image.color = new Color(0, 0, 0, 0);
        newColor = new Color(0, 0, 0, 0);
    }

    void Update()
    {
        newColor.a = Mathf.Lerp(newColor.a, 1, Time.deltaTime * speed);
        image.color = newColor;
    }

}
