/*
 * Sets the Animator bool named boolName to ExtraFunctions.RandomValue(boolChance) whenever
 * FireEvent or RandomStuff runs.
 */
using UnityEngine;

public class AnimationTrigger : MonoBehaviour
{
    public string boolName = "";

    public Vector2 boolChance = new Vector2(1f, 2f);

    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    private void FireEvent()
    {
        anim.SetBool(boolName, ExtraFunctions.RandomValue(boolChance));
    }

    private void RandomStuff()
    {
        FireEvent();
    }
}
