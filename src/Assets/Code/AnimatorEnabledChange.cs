/*
 * Turns this object's Animator on or off through AnimatorEnabled, where 1 enables it and any other
 * int disables it. Awake can disable it at once and again half a second later.
 */
using UnityEngine;

public class DisableAnimator : MonoBehaviour
{
    private Animator anim;

    public bool invoke;

    public bool startDisabled = true;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        if (invoke)
        {
            Invoke("AnimOff", 0.5f);
        }
        if (startDisabled)
        {
            AnimatorEnabled(0);
        }
    }

    private void AnimOff()
    {
        AnimatorEnabled(0);
    }

    public void AnimatorEnabled(int enabled)
    {
        bool flag = false;
        if (enabled == 1)
        {
            flag = true;
        }
        // Writing only on a change leaves an Animator that already matches untouched.
        if (anim.enabled != flag)
        {
            anim.enabled = flag;
        }
    }
}
