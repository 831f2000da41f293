/*
 * Plays a regular idle clip on a timer that reschedules itself, first after 2–4 s and then every
 * 2.254–4.231 s.
 */
using UnityEngine;
using VelsaVel.Utilities;
using VelsaVel.EasyAudio;

public class RexLizard : GenericGroundedCreature
{
    //Methods
    protected void Start()
    {
        Invoke("RandomIdleAudioCycle", CRandom.Range(2f, 4f));
    }
    protected void RandomIdleAudioCycle()
    {
        PlayAudio(ClipType.Regular);
        Invoke("RandomIdleAudioCycle", CRandom.Range(2.254f, 4.231f));
    }
}
