/*
 * Keeps a single loading screen across scenes and uses it to load levels asynchronously. LoadLevel
 * starts a coroutine that fades the screen in, starts the scene load and shows progress on the
 * slider. The sceneLoaded callback stops that coroutine and, after a short delay, fades the screen
 * out. The loading flag clears only when the fade ends, so isLoading stays true for the whole
 * transition. Timings of a LoadLevel call are appended to a text file under the data path.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour
{
    #region Variables|Public|Static
        public static LoadingScreen instance;
    #endregion

    #region Variables|Public
        public Image loadingScreenGUI;
        public Image[] allLoadingScreenGUI;
        public Slider loadingProgressSlider;
        public Sprite[] backdrops;
    #endregion

    #region Variables|Private|Static
        /// <summary>
        /// -1 marks that no scene has finished loading yet, which makes TimeSinceSceneFullyLoaded
        /// return 0.
        /// </summary>
        private static float sceneFullyLoadedTimestamp = -1;
    #endregion

    #region Variables|Private
        private bool loading = false;
    #endregion


        public static float TimeSinceSceneFullyLoaded { get { return sceneFullyLoadedTimestamp >= 0 ? Time.time - sceneFullyLoadedTimestamp : 0; } }


    /// <summary>
    /// The getter averages the alpha of the non-null images; the setter writes one alpha to all of
    /// them and keeps their colours.
    /// </summary>
    private float loadingScreenGUIColorA
    {
        get
        {
            int count = 0;
            float alpha = 0;
            foreach (Image image in allLoadingScreenGUI)
            {
                if (image != null)
                {
                    alpha += image.color.a;
                    count++;
                }
            }
            alpha /= count;
            return alpha;
        }
        set
        {
            foreach (Image image in allLoadingScreenGUI)
                if (image != null) image.color = new Color(image.color.r, image.color.g, image.color.b, value);
        }
    }
    public static bool isLoading { get { return instance != null && instance.loading; } }

    #region Functions|Private
        private void Initialize()
        {
            // The first instance keeps its root across scene loads and a later one destroys its
            // own object; either way the subscription is removed again in OnDestroy.
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(transform.root.gameObject);
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }

            UnityEngine.SceneManagement.SceneManager.sceneLoaded += OnSceneWasLoaded;
        }

        private void Awake() { Initialize(); }
        private void OnDestroy() { UnityEngine.SceneManagement.SceneManager.sceneLoaded -= OnSceneWasLoaded; }
    #endregion


    #region Variables|Debug
        private static DateTime initTime;
        private bool writeToDocument = false;
    #endregion


    #region Functions|Public
        public void LoadLevel(string levelToLoad)
        {
            // Calls made during a load or fade-out are ignored, because isLoading stays true until
            // FadeOut ends.
            if (!isLoading)
            {
                writeToDocument = true;
                initTime = System.DateTime.Now;

                WriteToDocument("Initiating loading for scene '" + levelToLoad + "'...");

                StartCoroutine(LoadLevelAsync(levelToLoad));
                loadingProgressSlider.value = 0;
            }
        }
    #endregion

    #region Functions|Private
        private IEnumerator LoadLevelAsync(string levelToLoad)
        {
            //Makes transition look nice:
                loading = true;
                loadingScreenGUI.sprite = backdrops.RandomItem();

                if (GetComponentInChildren<RandomText>() != null) GetComponentInChildren<RandomText>().NewText();
                // Each frame moves the alpha 4·dt of the way to 1, about 6.7% at 60 fps, and snaps
                // it to 1 once past 0.98, since the easing alone would never reach 1.
                while (loadingScreenGUIColorA < 0.98f)
                {
                    loadingScreenGUIColorA = Mathf.Lerp(loadingScreenGUIColorA, 1, 4 * Time.unscaledDeltaTime);
                    loadingProgressSlider.value = 0;
                    yield return null;
                }
                loadingScreenGUIColorA = 1;

            //Load scene:
                AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(levelToLoad);

                bool loggedHalfway = false;
                while (!asyncLoad.isDone)
                {
                    //Timestamps related to the scene being %100 loaded:
                        sceneFullyLoadedTimestamp = Time.time;
                    //----------

                    if (asyncLoad.progress > 0) loadingProgressSlider.value = asyncLoad.progress;
                    // Rewritten every frame so the timestamp is already close to the moment
                    // loading ends.
                    if (!loggedHalfway && asyncLoad.progress > 0.5f) { WriteToDocument("The scene has been %50 loaded in " + System.DateTime.Now.Subtract(initTime).TotalSeconds +" seconds."); loggedHalfway = true; }
                    yield return null;
                }
        }

        private void OnSceneWasLoaded(Scene scene, LoadSceneMode mode) //Important for when you're in the editor and there is no loading screen prior to loading the scene.
        {
            // Stops LoadLevelAsync. This callback also runs for scenes loaded without LoadLevel;
            // then the alpha is not forced to 1, and FadeOut starts from the current alpha.
            StopAllCoroutines();
            loadingProgressSlider.value = 1;

            if (loading)
            {
                loadingScreenGUIColorA = 1;
            }

            sceneFullyLoadedTimestamp = Time.time;

            // A scene with build index 2 starts the fade at once; any other scene waits 0.5 s.
            if (scene.buildIndex == 2)
                LoadingFalse();
            else Invoke("LoadingFalse", 0.5f);
        }

        private void LoadingFalse()
        {
            sceneFullyLoadedTimestamp = Time.time;

            WriteToDocument("The scene has been fully loaded in " + System.DateTime.Now.Subtract(initTime).TotalSeconds +" seconds.");
            // Cleared after the final line, so only a load begun by LoadLevel is logged and loads
            // started elsewhere write nothing.
            writeToDocument = false;
            StartCoroutine(FadeOut());
        }

        private IEnumerator FadeOut()
        {
            // Fades at 3·dt per frame until the alpha is below 0.02, then snaps to 0; loading is
            // cleared only here.
            while (loadingScreenGUIColorA > 0.02f)
            {
                loadingProgressSlider.value = 1;

                loadingScreenGUIColorA = Mathf.Lerp(loadingScreenGUIColorA, 0, 3 * Time.unscaledDeltaTime);
                yield return null;
            }

            loadingScreenGUIColorA = 0;
            loadingProgressSlider.value = 0;
            loading = false;
        }

        private void WriteToDocument(string text)
        {
            if (!writeToDocument) return;

            // The file is opened in append mode, so each logged load adds lines to the same file.
            StreamWriter sw = new StreamWriter(Application.dataPath + "/loading times.txt", true);
            sw.WriteLine(text);
            sw.Close();
        }
    #endregion
}
