/*
 * Plays a random clip from energy at the set volume each time the object is enabled, and offers a
 * method that destroys the object.
 */
using UnityEngine;
using VelsaVel.EasyAudio;

public class Energy : MonoBehaviour
{
    [SerializeField]
    protected AudioClip[] energy;
    [SerializeField]
    protected float volume = 0.8f;

    protected void OnEnable()
    {
        EasyAudioCore.PlayClip(energy.RandomItem(), volume, VelsaVel.EasyAudio.AudioType.Creature, 1f, true, false, "");
    }

    protected void Destroy()
    {
        Destroy(gameObject);
    }
}
