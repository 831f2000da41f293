using UnityEngine;
using VelsaVel.Utilities;

// The demo's play-time limit: play time is counted while in the game and kept in the save (GameData,
// demoPlayTime). Once the limit is reached the demo popup opens (in the game, and on Play in the menu).
public class DemoHelper : MonoBehaviour
{
    public static DemoHelper instance;

    public static bool popupOpen;
    public static float playedGameTime;     // minutes played on the current account

    public const float demoLimit = 60f;     // minutes

    public GameObject popup;
    public float playTime;                  // seconds played on the current account

    // This build is the demo: the limit always applies.
    public bool tempDemo => true;

    private bool LimitReached => tempDemo && playedGameTime >= demoLimit;

    void Awake()
    {
        instance = this;
        popupOpen = false;
        if (popup != null)
            popup.SetActive(false);
        Load();
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            popupOpen = false;
        }
    }

    void Update()
    {
        if (!GameData.IsInitialized || popupOpen)
            return;

        playTime += Time.unscaledDeltaTime;
        playedGameTime = playTime / 60f;

        if (LimitReached)
        {
            GameData.ForceSave(false);
            Popup(true);
        }
    }

    // Reads the play time kept in the current account's save.
    public void Load()
    {
        GameDataSave data = DataManager.Load<GameDataSave>(SData.CurrentAccountPath() + "Data.secure");
        playTime = data != null ? data.demoPlayTime : 0f;
        playedGameTime = playTime / 60f;
    }

    public void Popup(bool open)
    {
        popupOpen = open;
        if (popup != null)
            popup.SetActive(open);
        Time.timeScale = open ? 0f : 1f;
    }
}
