/*
 * Keeps one persistent handler that logs Steam overlay open and close events and writes the Steam
 * persona name into UI Text components. Awake keeps the first instance and destroys later ones. On
 * each scene load, Check gathers Text components from objects tagged SteamName and fills them once
 * SteamManager reports initialization. SteamID returns 0 while Steam is not initialized.
 */
using System.Collections.Generic;
using UnityEngine;
using Steamworks;
using UnityEngine.UI;




    public class SteamHandler : MonoBehaviour
    {
        public List<Text> names = new List<Text>();
    
        protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;
    
        public static SteamHandler instance;
    
        public GameObject[] steamName;
        public string userName;
    
        public static ulong SteamID
        {
            get
            {
                if (SteamManager.Initialized) return SteamUser.GetSteamID().m_SteamID;
                else return 0;
            }
        }
    
        private void Awake()
        {
            if (instance == null)
            {
                DontDestroyCheck();
                instance = this;
            }
            else if (instance != this)
            {
                Destroy(gameObject);
            }

            SceneManager.onSceneLoaded += OnSceneLoaded;
        }

        private void DontDestroyCheck()
        {
            // DontDestroyOnLoad works only on root objects, so a handler nested under a parent
            // stays only for its scene.
            if (transform.root.gameObject == gameObject) DontDestroyOnLoad(gameObject);
        }
    
        private void OnEnable()
        {
            // Created only when Steam is already initialized; the field keeps the callback
            // referenced while this component lives.
            if (SteamManager.Initialized)
                m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
        }

    
        private void OnGameOverlayActivated(GameOverlayActivated_t pcCallback)
        {
            if (pcCallback.m_bActive != 0) Debug.Log("Steam Overlay has been opened");
            else Debug.Log("Steam Overlay has been closed");
        }

        private void OnSceneLoaded(int sceneIndex)
        {
            Check();
        }

        private void Check()
        {
            steamName = GameObject.FindGameObjectsWithTag("SteamName");
        
            foreach (GameObject g in steamName)
            {
                // Texts are appended to names, which keeps entries from earlier scenes; destroyed
                // ones compare equal to null and are skipped below.
                if (g != null && g.GetComponent<Text>() != null) names.Add(g.GetComponent<Text>());
            }

            if (SteamManager.Initialized)
            {
                string name = SteamFriends.GetPersonaName();
                foreach (Text t in names)
                {
                    if (t != null) t.text = name;
                }

                userName = SteamFriends.GetPersonaName();
            }
        }
    }
