/*
 * Every checkTime seconds, RandomChance may switch on the animator bool named by currentBool, and
 * then reschedules itself. BoolFalse switches that bool off. DrinkAudio plays a clip picked from
 * drinkAudio by index.
 */
using UnityEngine;

public class TuskMan : MonoBehaviour
{
    private Animator anim;
    public float checkTime;
    public string currentBool;

    private AudioSource audioSource;
    public AudioClip[] drinkAudio;

    void Start()
    {
        anim = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();

        Invoke("RandomChance", checkTime);
    }

    void RandomChance()
    {
        if (gameObject.activeSelf)
        {
            int RandomNumber = CRandom.Range(1, 4);

            // Rolls of 1 or 2 set the bool; other rolls leave it as it is for this round.
            if (RandomNumber == 1 || RandomNumber == 2)
            {
                if (anim.isActiveAndEnabled)
                {
                    anim.SetBool(currentBool, true);
                }
                else if (anim.isActiveAndEnabled)
                {
                    anim.SetBool(currentBool, false);
                }
            }
        }
        Invoke("RandomChance", checkTime);
    }

    void DrinkAudio()
    {
        int RandomNumber = CRandom.Range(0, drinkAudio.Length + 1);

        // Assigns the clip whose index equals the roll; a roll that matches no index replays the
        // clip already set.
        for (int I = 0; I < drinkAudio.Length; I++)
        {
            if (I == RandomNumber)
            {
                audioSource.clip = drinkAudio[I];
            }
        }

        audioSource.Play();
    }

    void BoolFalse()
    {
        anim.SetBool(currentBool, false);
    }
}
