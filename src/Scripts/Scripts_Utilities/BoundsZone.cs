/*
 * A MonoBehaviour that polls activator positions on a MEC coroutine and fires enter and exit hooks
 * when the first position comes inside its box or the last one leaves. The box is stored as an
 * offset from the transform's position, and WorldBounds converts it to and from world space.
 * Subclasses supply positions by overriding ActivatorPositions and react by overriding the hooks;
 * the isAnyActivatorInBounds flag is shared by the loop, the hooks and the public getter.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;

namespace VelsaVel.Utilities
{
    public class BoundsZone : MonoBehaviour
    {
        [SerializeField] protected Color color = ColorBank.deepBlue;
        [SerializeField]
        [Tooltip("Should the bounds ignore the Z axis? Usually used for 2D games.")]
        protected bool is2D;
        [Space(2)]
        [SerializeField] protected Bounds bounds = new(Vector3.zero, Vector3.one * 3);
        public Bounds WorldBounds
        {
            get { return new Bounds(bounds.center + transform.position, bounds.size); }
            set { bounds = new Bounds(value.center - transform.position, value.size); }
        }
        [Space(8)]
        [SerializeField] protected float activationCheckFrequency = .5f;
        /// <summary>
        /// The base returns null, and IsAnyContained treats null as no positions, so without an
        /// override the zone never activates.
        /// </summary>
        protected virtual List<Vector3> ActivatorPositions => null;
        protected bool isAnyActivatorInBounds;
        public bool IsAnyActivatorInBounds => isAnyActivatorInBounds;
        protected CoroutineHandle updateHandle;
        #region Unity Methods
        protected virtual void Start()
        {
            RunActivatorUpdate();
        }
        protected virtual void OnDestroy()
        {
            Timing.KillCoroutines(updateHandle);
            // Called on destruction whatever the current state, so overrides may run even when
            // nothing was inside.
            OnAllActivatorsExitBounds();
        }
        #endregion // Unity Methods
        protected void RunActivatorUpdate()
        {
            // Overwrite replaces any coroutine already held in updateHandle, so calling this again
            // does not start a second polling loop.
            updateHandle = Timing.RunCoroutineSingleton(ActivatorUpdate(), updateHandle, Segment.RealtimeUpdate, SingletonBehavior.Overwrite);
        }
        protected IEnumerator<float> ActivatorUpdate()
        {
            while (true)
            {
                // Captured before the wait so the comparison after it detects a change across one
                // polling tick; the interval is clamped to at least 0.01 seconds.
                bool wasContained = isAnyActivatorInBounds;
                yield return Timing.WaitForSeconds(Mathf.Max(.01f, activationCheckFrequency));
                isAnyActivatorInBounds = IsAnyContained(ActivatorPositions);
                if (!wasContained && isAnyActivatorInBounds)
                {
                    OnAnyActivatorEnterBounds();
                }
                if (wasContained && !isAnyActivatorInBounds)
                {
                    OnAllActivatorsExitBounds();
                }
            }
        }
        protected virtual void OnAnyActivatorEnterBounds()
        {
            isAnyActivatorInBounds = true;
        }
        protected virtual void OnAllActivatorsExitBounds()
        {
            isAnyActivatorInBounds = false;
        }
        public bool IsAnyContained(List<Vector3> positions)
        {
            if (!positions.IsNullOrEmpty())
            {
                foreach (Vector3 position in positions)
                {
                    if (IsContained(position))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public bool IsAnyContained(params Vector3[] positions)
        {
            if (!positions.IsNullOrEmpty())
            {
                foreach (Vector3 position in positions)
                {
                    if (IsContained(position))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        public bool IsContained(Vector3 position)
        {
            Bounds worldBounds = WorldBounds;
            // In 2D mode the position's z is replaced by the box center's z, so only x and y
            // decide containment.
            return worldBounds.Contains(is2D ? new Vector3(position.x, position.y, WorldBounds.center.z) : position);
        }
        protected virtual void OnDrawGizmosSelected()
        {
            GizmosExtras.DrawCube(WorldBounds, color.SetAlpha(.25f));
            GizmosExtras.DrawWireCube(WorldBounds, color);
        }
    }
}
