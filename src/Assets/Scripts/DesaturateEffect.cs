using UnityEngine;

/// <summary>
/// Camera effect: desaturates the camera's image by <see cref="desaturateAmount"/> (negative values saturate it).
/// </summary>
public class DesaturateEffect : MonoBehaviour
{
    public float desaturateAmount;
}
