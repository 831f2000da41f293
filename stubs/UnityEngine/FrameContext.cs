// Stand-in for Unity's UnitySynchronizationContext: the main thread's context, to which what game code awaits (an
// async method after its Task.Delay) is posted; the player loop runs it on the main thread once a frame.
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

namespace UnityStandIn
{
    public static partial class Engine
    {
        sealed class FrameContext : SynchronizationContext
        {
            readonly ConcurrentQueue<(SendOrPostCallback work, object state)> posted = new ConcurrentQueue<(SendOrPostCallback, object)>();

            public override void Post(SendOrPostCallback d, object state) => posted.Enqueue((d, state));
            public override SynchronizationContext CreateCopy() => this;

            /// <summary>Runs what was posted before now; what that posts waits for the next frame.</summary>
            public void Run()
            {
                for (int n = posted.Count; n > 0 && posted.TryDequeue(out var p); n--)
                    try { p.work(p.state); }
                    catch (Exception ex) { Debug.LogException(ex); }
            }
        }

        // a new one for each fresh player (Reset): what was posted to the last goes with its objects
        static FrameContext frameContext = new FrameContext();
    }
}
