/*
 * Main-menu handler. It resets the time scale and gives accept input a starting selection. It also
 * routes the play, settings and exit buttons through the loading screen, the fade-out object and a
 * click sound.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class MenuScript : SystemInputListener
{
    public GameObject fadeOut;
    public GameObject playButton;

    private AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        Time.timeScale = 1;
    }
    protected override void OnAcceptInputDown(InputAction.CallbackContext obj)
    {
        base.OnAcceptInputDown(obj);

        // Selects the play button only when nothing is selected, so navigation gets a starting
        // point without overriding the current choice.
        if (CEventSystem.selectedGameObject == null)
        {
            CEventSystem.SetSelectedGameObject(playButton);
        }
    }

    public void PlayGame()
    {
        // Once stored play time reaches 60 in a temporary demo, a popup is shown instead of a
        // level loading.
        if (DemoHelper.playedGameTime >= 60 && DemoHelper.instance.tempDemo)
        {
            if (DemoHelper.instance != null)
            {
                DemoHelper.instance.Popup(true);
            }

        }
        else
        {
            if (LoadingScreen.isLoading == false)
            {
                Time.timeScale = 1;
                // With no account for the current slot, the intro movie loads first; otherwise the
                // game scene loads directly.
                if (!SData.AccountExists(SData.currentAccount))
                {
                    LoadingScreen.instance.LoadLevel("IntroMovie");
                }
                else
                {
                    LoadingScreen.instance.LoadLevel("Game");
                }
            }
        }
    }

    public void SettingsActive(bool active)
    {
        SettingsMenu.Show(false);
        ClickAudio();
    }

    public void ExitGame()
    {
        if (LoadingScreen.isLoading == false)
        {
            // Exit only activates the fade-out object; nothing here closes the application.
            fadeOut.SetActive(true);
            ClickAudio();
        }
    }

    void ClickAudio()
    {
        audioSource.Play();
    }
}
