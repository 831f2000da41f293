/*
 * Each frame, scales the zone's active intensity by per-axis factors and eases a Fisheye effect's
 * X and Y strengths toward the result, turning the effect off when the target is zero.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class VolumeDistorterCameraEffect : MonoBehaviour
{
    [SerializeField] private Fisheye distortionEffect;
    [SerializeField] private Vector2 smoothingSpeed = new(1f, 1f);
    [SerializeField] private Vector2 intensity = new(1f, 0.5f);

    private Vector2 TargetIntensity => VolumeDistortCameraZone.ActiveIntensity() * intensity;

    #region MONOBEHAVIOUR

    void LateUpdate()
    {
        if (distortionEffect != null)
        {
            Vector2 target = TargetIntensity;
            // A zero target disables the effect at once, without easing the strengths down first.
            distortionEffect.enabled = target.magnitude > 0f;

            if (distortionEffect.enabled)
            {
                // Unscaled time keeps easing while the game is paused; a speed of 1 moves a
                // strength by at most 1 per real second.
                distortionEffect.strengthX = Mathf.MoveTowards(distortionEffect.strengthX , target.x, Time.unscaledDeltaTime * smoothingSpeed.x);
                distortionEffect.strengthY = Mathf.MoveTowards(distortionEffect.strengthY, target.y, Time.unscaledDeltaTime * smoothingSpeed.y);
            }
        }
    }

    #endregion
}
