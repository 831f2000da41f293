/*
 * Randomly toggles one Animator bool: Anim sets it true or false by a random draw and reschedules
 * itself, even while the object or animator is inactive.
 */
using UnityEngine;

public class RandomAnim : MonoBehaviour
{
    public Vector2 minAndMaxInvokeTime = new Vector2(0.2f, 0.6f);
    public string boolName = "Pecking";

    float invokeTime = 0.25f;

    Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
        Anim();
        // Runs after the first Anim call, so that call waits the default 0.25 s; every later call
        // uses this interval, which is picked only once.
        NewTime();
    }

    void Anim()
    {
        if (gameObject.activeSelf && anim != null && anim.isActiveAndEnabled)
        {
            int RandomValue = CRandom.Range(1, 3);
            if (RandomValue == 1)
            {
                anim.SetBool(boolName, true);
            }
            else if (RandomValue == 2)
            {
                anim.SetBool(boolName, false);
            }
        }

        Invoke(nameof(Anim), invokeTime);
    }
    void NewTime()
    {
        invokeTime = CRandom.Range(minAndMaxInvokeTime.x, minAndMaxInvokeTime.y);
    }
}
