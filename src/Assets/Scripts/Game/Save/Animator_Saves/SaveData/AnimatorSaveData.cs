/*
 * Stores only the Animator's playback speed, copied into a private field when constructed.
 */
using UnityEngine;

[System.Serializable]
public class AnimatorSaveData
{

    private float speed;

    public AnimatorSaveData(Animator anim)
    {
        speed = anim.speed;
    }
}
