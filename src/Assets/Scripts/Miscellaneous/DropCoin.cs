/*
 * Spawns a Coin prefab at this object's position at random intervals and plays a coin sound. Start
 * schedules the first Drop after a delay drawn from randomDropTime.x to randomDropTime.y seconds,
 * and each drop schedules the next. While the object is inactive in the hierarchy, Drop only
 * reschedules itself 5 seconds later.
 */
using UnityEngine;


public class DropCoin : MonoBehaviour
{
    public Vector2 randomDropTime = new Vector2(55, 185);
    string coin = "Coin";
    AudioSource audioSource;
    public AudioClip[] coinAudio;






    void Start () {
        audioSource = GetComponent<AudioSource>();
        Invoke("Drop", CRandom.Range(randomDropTime.x, randomDropTime.y));
    }
	void Drop ()
    {
        if (gameObject.activeInHierarchy)
        {
            Vector2 pos = transform.position;
            // The prefab is loaded from Resources at "Prefabs/Coin" on every drop.
            Extras.InstantiateObject(Resources.Load<GameObject>("Prefabs/" + coin), pos, Quaternion.identity, true);
            Invoke("Drop", CRandom.Range(randomDropTime.x, randomDropTime.y));
            Audio();
        }
        else
            Invoke("Drop", 5f);
    }
    void Audio ()
    {
        int coinAudioInt = CRandom.Range(0, coinAudio.Length + 1);
        for (int i = 0; i < coinAudio.Length; i++)
        {
            if (i == coinAudioInt)
                audioSource.clip = coinAudio[i];
        }
        audioSource.Play();
    }
}
