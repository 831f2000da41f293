/*
 * Mirrors another object's active state onto a target, checking every checkTime seconds. Start can
 * first look up the source by tag, makes this object the target unless changeCopier is set, and
 * then starts the Check loop. TagCheck looks up the tag again on its own loop and after each scene
 * load.
 */
using UnityEngine;

public class EnableIfEnabled : MonoBehaviour
{
    public bool assignObjectWithTag;
    public string objectTag = "";
    public GameObject WhatToCopy;
    public bool changeCopier;
    public GameObject whatToChange;
    public bool onlyWorkIfEnabled;
    public float checkTime = .4f;
    private void Awake()
    {
        SceneManager.onSceneLoaded += OnSceneLoaded;
    }

    private void OnDestroy()
    {
        SceneManager.onSceneLoaded -= OnSceneLoaded;
    }

    void Start()
    {
        if(assignObjectWithTag)
            TagCheck();
        if (!changeCopier)
            whatToChange = gameObject;
        Check();
    }

    private void Check()
    {
        // A missing source skips the copy, but the loop still schedules the next check, so a
        // tagged object found later is picked up.
        if (WhatToCopy != null)
        {
            if (onlyWorkIfEnabled)
            {
                // With onlyWorkIfEnabled set, a disabled component keeps checking but stops
                // copying.
                if (enabled)
                    whatToChange.gameObject.SetActive(WhatToCopy.activeSelf);
            }
            else
            {
                whatToChange.gameObject.SetActive(WhatToCopy.activeSelf);
            }
        }

        Invoke("Check", checkTime);
    }

    void TagCheck()
    {
        if(assignObjectWithTag)
            if(GameObject.FindGameObjectWithTag(objectTag) != null)
                WhatToCopy = GameObject.FindGameObjectWithTag(objectTag);
        
        Invoke("TagCheck", checkTime);
    }
    
    void OnSceneLoaded(int sceneIndex)
    {
        if (sceneIndex >= 0)
        {
            TagCheck();
        }
    }
    
}
