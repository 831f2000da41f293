/*
 * Fades a UI Image and/or Text colour from startColor toward newColor after startFadeTime, then
 * optionally toward fadeOutColor, and can also load a scene or fade audio tracks on separate
 * timers. Start schedules each step with Invoke, and Update eases the colour each frame toward
 * whichever target the two flags select.
 */
using UnityEngine;
using UnityEngine.UI;


public class Fade : MonoBehaviour
{
    public float startFadeTime = 1;
    public float fadeInSpeed = 1.5f;
    public Color newColor = new Color(0,0,0,0);
    public Color startColor = new Color(0,0,0,1);
    public bool isImage = true;
    
    private Image image;
    private Text text;

    public bool isText;
    
    public float startFadeOutTime =  5;
    public float fadeOutSpeed = 2.5f;
    public Color fadeOutColor = new Color(0,0,0, 1);
    public bool fadeOut;
    
    public float changeSceneTime = 4;
    public bool changeScene;
    public string newScene;

    public float startFadeTracksTime = 1f;

    public bool fadeAudioTracksOut;
    
    
    void Start()
    {
        if (isImage)
        {
            image = GetComponent<Image>();
            image.color = startColor;
        }
        
        if (isText)
        {
            text = GetComponent<Text>();
            text.color = startColor;
        }
        
        // Every timer runs from Start, so the delays are measured from the same moment and not
        // chained one after another.
        Invoke("StartTrue", startFadeTime);

        if (fadeOut)
        {
            Invoke("FadeOutTrue", startFadeOutTime);
        }
        
        if (changeScene)
        {
            Invoke("LoadScene", changeSceneTime);
        }
        
        if (fadeAudioTracksOut)
        {
            Invoke("FadeTracksOut", startFadeTracksTime);
        }
    }

    private void FadeTracksOut()
    {
        if (fadeAudioTracksOut)
        {
            AudioHandler.instance.TracksActive(false);
        }
    }

    private void FadeOutTrue()
    {
        startFadeOut = true;
    }
    
    private bool Started;
    void StartTrue()
    {
        Started = true;
    }

    private bool startFadeOut;
    void Update()
    {
        // Before StartTrue fires, and again once FadeOutTrue has fired, the else branch eases
        // toward fadeOutColor; only in between does the colour ease toward newColor. At 60 fps
        // with fadeInSpeed 1.5, each frame closes about 2.5% of the remaining gap.
        if (Started && !startFadeOut)
        {
            startColor.r = Mathf.Lerp(startColor.r, newColor.r, Time.deltaTime * fadeInSpeed);
            startColor.g = Mathf.Lerp(startColor.g, newColor.g, Time.deltaTime * fadeInSpeed);
            startColor.b = Mathf.Lerp(startColor.b, newColor.b, Time.deltaTime * fadeInSpeed);
            startColor.a = Mathf.Lerp(startColor.a, newColor.a, Time.deltaTime * fadeInSpeed);
        }

        else
        {
            startColor.r = Mathf.Lerp(startColor.r, fadeOutColor.r, Time.deltaTime * fadeOutSpeed);
            startColor.g = Mathf.Lerp(startColor.g, fadeOutColor.g, Time.deltaTime * fadeOutSpeed);
            startColor.b = Mathf.Lerp(startColor.b, fadeOutColor.b, Time.deltaTime * fadeOutSpeed);
            startColor.a = Mathf.Lerp(startColor.a, fadeOutColor.a, Time.deltaTime * fadeOutSpeed);
        }

        if (isImage)
        {
            image.color = startColor;
        }
        
        if (isText)
        {
            text.color = startColor;
        }
    }

    void LoadScene()
    {
        if (changeScene)
        {
            // These four names quit the application instead of loading a scene with that name.
            if (newScene == "Quit" || newScene == "quit" || newScene == "Exit" || newScene == "exit")
            {
                 Application.Quit();
                return;
            }

            UnityEngine.SceneManagement.SceneManager.LoadScene(newScene);
        }
    }
}
