/*
 * Each time RandomStuff runs, it rolls CRandom.Range(1, 4) and sets the animator's blinking flag
 * true only on a roll of 1.
 */
using UnityEngine;

public class GUITree : MonoBehaviour
{
    Animator anim;
    private void Awake()
    {
        anim = GetComponent<Animator>();
    }
    void RandomStuff()
    {
        if (CRandom.Range(1, 4) == 1)
        {
            anim.SetBool("blinking", true);
        }
        else
        {
            anim.SetBool("blinking", false);
        }
    }
}
