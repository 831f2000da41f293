/*
 * Typewriter effect on a UI Text. Start takes the text's current content as the string to type and
 * replaces it with typingIn. After startTypingIn seconds, TypeCharacters appends one character per
 * call and reschedules itself every timeBetweenEachLetter. When stopIfInput is set, any key
 * cancels the effect and leaves the partial text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TypeLettersOnStart : MonoBehaviour
{

    AudioSource audioSource;

    public Text whatToTypeOn;
    public bool makeSoundWhenType;
    public AudioClip[] typeAudios;
    public float startTypingIn = 1.5f;
    public float timeBetweenEachLetter = 0.1f;
    string whatToType = "";
    public string typingIn = "";
    int currentCharacter;
    public bool stopIfInput;

    void Start()
    {
        // Without an AudioSource, sound is switched off here instead of failing later in
        // TypeAudio.
        if (GetComponent<AudioSource>() != null && makeSoundWhenType == true)
        {
            audioSource = GetComponent<AudioSource>();
        }
        else if (makeSoundWhenType == true)
        {
            Debug.LogError("This gameobject has no AudioSource attached to it!");
            makeSoundWhenType = false;
        }
        whatToType = whatToTypeOn.text;
        whatToTypeOn.text = typingIn;
        Invoke("TypeCharacters", startTypingIn);
    }

    void Update()
    {
        if (stopIfInput == true)
        {
            if (Input.anyKey)
            {
                CancelInvoke("TypeCharacters");
                enabled = false;
            }
        }
    }

    void TypeCharacters()
    {
        if (whatToType.Length >= 0)
        {
            // The break means each call moves only the first remaining character of whatToType
            // onto typingIn.
            foreach (char type in whatToType)
            {
                typingIn = typingIn + type;
                whatToType = whatToType.Remove(0, 1);
                whatToTypeOn.text = typingIn;
                // Spaces are typed silently.
                if (makeSoundWhenType == true && type.ToString() != " " && type.ToString() != "")
                {
                    TypeAudio();
                }
                break;
            }
            Invoke("TypeCharacters", timeBetweenEachLetter);
        }
    }

    void TypeAudio()
    {
        // The upper bound is one past the last index, and a roll that matches no index keeps
        // whatever clip the source already had; with three clips, a roll of 3 replays the previous
        // clip.
        int i = CRandom.Range(0, typeAudios.Length + 1);
        for (int j = 0; j < typeAudios.Length; j++)
        {
            if (j == i)
            {
                audioSource.clip = typeAudios[j];
            }
        }
        audioSource.Play();
    }
}
