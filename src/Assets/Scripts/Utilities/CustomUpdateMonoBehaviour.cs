using System.Collections.Generic;
using UnityEngine;
using MEC;

/// <summary>
/// Refresh rate which calls OnCustomUpdate on ticks. (Useful for when something is measuring computation cost per frame and you need to self manage it.) 
/// Or if calling this every frame is just computationally heavy if other objects do it every 10 frame intervals.
/// </summary>
public class CustomUpdateMonoBehaviour : MonoBehaviour
{
    protected CoroutineHandle customUpdateHandle;
    [SerializeField] protected int framesPerTick = 10;

    /// <summary>
    /// Both Awake and Start start the loop. Overwrite replaces the instance from Awake, so counting
    /// effectively starts from Start.
    /// </summary>
    protected virtual void Awake()
    {
        RunCustomUpdate();
    }

    protected virtual void Start()
    {
        RunCustomUpdate();
    }

    protected virtual void OnDestroy()
    {
        StopCustomUpdate();
    }

    protected void RunCustomUpdate()
    {
        customUpdateHandle = Timing.RunCoroutineSingleton(CustomUpdate(), customUpdateHandle, SingletonBehavior.Overwrite);
    }

    protected void StopCustomUpdate()
    {
        Timing.KillCoroutines(customUpdateHandle);
    }

    /// <summary>
    /// One cycle calls OnPreCustomUpdate, waits framesPerTick frames, calls OnPostCustomUpdate,
    /// then restarts. With 10, post runs ten frames after pre.
    /// </summary>
    protected IEnumerator<float> CustomUpdate()
    {
        OnPreCustomUpdate();

        for (int frame = 0; frame < framesPerTick; frame++)
        {
            yield return Timing.WaitForOneFrame;
        }

        OnPostCustomUpdate();

        // Restarting through RunCustomUpdate refreshes the handle each cycle, so StopCustomUpdate
        // kills the current run.
        RunCustomUpdate();
    }

    protected virtual void OnPreCustomUpdate()
    {

    }

    protected virtual void OnPostCustomUpdate()
    {

    }
}
