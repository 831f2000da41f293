/*
 * Shrinks the object's local scale from its value at enable down to zero over `time` seconds, then
 * destroys the object if destroyOnFinish is set. One MEC coroutine does this each Update frame,
 * and its handle is kept so OnDestroy can stop it.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;

/// <summary>
/// Scale downward by using Vector3.Lerp on transform.localScale.
/// Meant for spinning coins about to pickup.
/// </summary>
public class ScaleDown : MonoBehaviour
{
    protected CoroutineHandle handle;

    [SerializeField] protected float time = 10f;
    [SerializeField] protected bool destroyOnFinish = true;

    protected void OnEnable()
    {
        StartCustomUpdate();
    }

    protected void OnDestroy()
    {
        Timing.KillCoroutines(handle);
    }

    protected void StartCustomUpdate()
    {
        // With Abort, a new run is dropped while the stored handle is still running, so
        // re-enabling mid-shrink does not restart it.
        handle = Timing.RunCoroutineSingleton(CustomUpdate(), handle, Segment.Update, SingletonBehavior.Abort);
    }

    protected IEnumerator<float> CustomUpdate()
    {
        float timer = 0f;
        Vector3 start = transform.localScale;
        Vector3 end = Vector3.zero;

        while (timer < time)
        {
            transform.localScale = Vector3.Lerp(start, end, uMath.SmoothStep(timer / time));
            timer += Time.deltaTime;
            yield return Timing.WaitForOneFrame;
        }

        // The last loop pass uses a timer just below `time`, so the scale is set to exactly zero
        // here.
        transform.localScale = end;

        if (destroyOnFinish)
        {
            Destroy( this.gameObject );
        }
    }
}
