/*
 * Every timeBetweenChecks seconds, sets this object active exactly when oppositeGameobject is
 * inactive, starting one interval after Awake.
 */
using UnityEngine;

public class EnableOpposite : MonoBehaviour
{
    public GameObject oppositeGameobject;
    public float timeBetweenChecks = .1f;
    private void Awake()
    {
        Invoke("Check", timeBetweenChecks);
    }

    private void Check()
    {
        gameObject.SetActive(!oppositeGameobject.activeSelf);
        Invoke("Check", timeBetweenChecks);
    }
}
