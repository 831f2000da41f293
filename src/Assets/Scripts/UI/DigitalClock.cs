using UnityEngine;
using UnityEngine.UI;

public class DigitalClock : MonoBehaviour
{

    Text clockText;

    // Use this for initialization
    void Start()
    {
        clockText = GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        System.DateTime time = System.DateTime.Now;
        // "hh" is a 12-hour clock with no AM/PM marker, so 14:05 local time shows as 02:05.
        clockText.text = time.ToString("hh:mm");
    }
}
