// Stand-in for Unity Standard Assets' image effects (UnityStandardAssets.ImageEffects): camera components that
// keep the settings the game gives them. Nothing is drawn.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class Bloom : MonoBehaviour
    {
        public float bloomIntensity;
        public float bloomThreshold;
    }

    public class MotionBlur : MonoBehaviour
    {
        public float blurAmount;
    }

    public class CameraMotionBlur : MonoBehaviour
    {
    }

    public class VignetteAndChromaticAberration : MonoBehaviour
    {
        public float intensity;
        public float chromaticAberration;
        public float blur;
        public float blurSpread;
        public float blurDistance;
    }

    public class Fisheye : MonoBehaviour
    {
        public float strengthX;
        public float strengthY;
    }

    public class SepiaTone : MonoBehaviour
    {
    }
}
