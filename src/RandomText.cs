/*
 * Sets the Text on the same object to a random entry of varients in Awake and on each NewText
 * call; when there is no Text component, it logs a warning naming the object instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomText : MonoBehaviour
{
    public string[] varients;
    private Text text;

    void Awake()
    {
        if (this.GetComponent<Text>() != null)
        {
            this.text = this.GetComponent<Text>();
        }
        this.NewText();
    }

    public void NewText()
    {
        if (this.text != null)
        {
            this.text.text = this.varients.GetRandomItem();
        }
        else
        {
            Debug.LogWarning("There is no " + "'Text'".Bold().Colour("red") + " component on this gameObject!", this.gameObject);
        }
    }
}
