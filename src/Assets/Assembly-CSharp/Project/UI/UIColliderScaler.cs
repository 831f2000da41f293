#if !ASMDEF
using VelsaVel.Utilities;
#endif

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using UnityEngine.Events;

[RequireComponent(typeof(BoxCollider))]
public class UIColliderScaler : MonoBehaviour
{
    private static readonly Vector2 defaultBaseResolution = new Vector2(1920, 1080);

    private Vector3 ScreenMultiplier
    {
        get
        {
            Vector2 tempBaseResolution = useDefault1920x1080 ? defaultBaseResolution : customBaseResolution;
            return new Vector3(Screen.width / tempBaseResolution.x, Screen.height / tempBaseResolution.y, 1);
        }
    }
    private BoxCollider[] Colliders
    {
        get
        {
            if (colliders == null)
            {
                colliders = GetComponents<BoxCollider>();
                colliderInfos = new ColliderInfo[colliders.Length];

                for (int i = 0; i < colliders.Length; i++)
                {
                    colliderInfos[i] = new ColliderInfo(colliders[i]);
                }
            }
            return colliders;
        }
    }

    private BoxCollider[] colliders;
    private ColliderInfo[] colliderInfos;

    [SerializeField]
    private bool useDefault1920x1080 = true;
    [SerializeField]
    private Vector2 customBaseResolution = defaultBaseResolution;

    protected void Awake()
    {
        Settings.onResolutionChanged += OnResolutionChanged;
    }
    protected void OnEnable()
    {
        UpdateColliderScales();
    }
    protected void OnDestroy()
    {
        Settings.onResolutionChanged -= OnResolutionChanged;
    }

    protected void OnResolutionChanged(int width, int height)
    {
        UpdateColliderScales();
    }

    public void UpdateColliderScales()
    {
        for (int i = 0; i < Colliders.Length; i++)
        {
            Colliders[i].size = colliderInfos[i].GetScaledSize(ScreenMultiplier);
        }
    }

    private class ColliderInfo
    {
        private Vector3 size = Vector3.zero;

        public ColliderInfo(BoxCollider reference)
        {
            this.size = reference.size;
        }

        public Vector3 GetScaledSize(Vector3 multiplier)
        {
            return new Vector3(size.x * multiplier.x, size.y * multiplier.y, size.z * multiplier.z);
        }
    }
}
