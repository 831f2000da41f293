/*
 * Switches parts of a scene area off when it is away from the loaders and back on when it is near,
 * using its own SpriteRenderer bounds as the area. Awake collects the animators, rigidbodies,
 * renderers, audio sources, lights and enabled colliders of its children, skipping excluded ones,
 * and registers with EventManager. ActiveCheck decides the loaded state of the content and of the
 * colliders separately; unloading waits one second, while reloading happens at once. SetActive and
 * SetCollidersActive do the toggling and drop destroyed components, and GameObjectActiveCheck also
 * switches the whole object when canDisableGameObject is set.
 */
using VelsaVel.EasyEntities;
using System.Collections.Generic;
using UnityEngine;

public class UnloadScene : MonoBehaviour
{
    public bool IsSceneLoaded => loadScene;
    /// <summary>
    /// Colliders count as loaded whenever the content is, so they are never off while the content
    /// is on.
    /// </summary>
    public bool AreSceneCollidersLoaded => IsSceneLoaded || loadColliders;

    public bool canDisableGameObject = false;

    public List<Animator> animators = new List<Animator>();
    public List<Rigidbody2D> rigidbodies = new List<Rigidbody2D>();
    public List<UnityEngine.Renderer> renderers = new List<UnityEngine.Renderer>();
    public List<AudioSource> audioSources = new List<AudioSource>();
    public List<Light> lights = new List<Light>();
    public List<Collider2D> colliders = new List<Collider2D>();

    public Transform[] transforms;

    private SpriteRenderer spriteRenderer;

    /// <summary>
    /// Holds each body's type at unload so that reload can restore it.
    /// </summary>
    private readonly Dictionary<Rigidbody2D, RigidbodyType2D> bodyTypes = new Dictionary<Rigidbody2D, RigidbodyType2D>();

    private bool loadScene = true;
    private bool loadColliders = true;

    private Bounds SceneBounds => spriteRenderer.bounds;

    private void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();

        // Inactive children are included, and the array also contains this transform itself.
        transforms = GetComponentsInChildren<Transform>(true);

        foreach (Transform child in transforms)
        {
            // Every SwitchScene child is linked to this area, even one that is later skipped for
            // unloading.
            SwitchScene tzbszchild = child.GetComponent<SwitchScene>();
            if (tzbszchild != null)
            {
                tzbszchild.InitializeScene(this);
            }

            // Skipped: names with the exclusion markers, anything with a BaseController, creatures
            // that set loadScene, HitHoot objects or their descendants, and dialogue or item-giver
            // objects.
            if (!LegitName(child.gameObject)) continue;

            if (child.GetComponent<BaseController>() != null) continue;
            if (child.GetComponent<Creature>() != null && child.GetComponent<Creature>().loadScene) continue;

            if (child.GetComponent<HitHoot>() != null || child.GetComponentInParent<HitHoot>() != null) continue;
            if (child.GetComponent<Dialogue>() != null || child.GetComponent<GiveItemNew>() != null) continue;

            DontUnload unload = child.GetComponent<DontUnload>();
            Animator animator = child.GetComponent<Animator>();
            Rigidbody2D rigidbody = child.GetComponent<Rigidbody2D>();
            UnityEngine.Renderer renderer = child.GetComponent<UnityEngine.Renderer>();
            AudioSource audioSource = child.GetComponent<AudioSource>();
            Light light = child.GetComponent<Light>();
            Collider2D[] colliders2d = child.GetComponents<Collider2D>();

            // A DontUnload component opts out per component type; for example, with its animator
            // flag set, the animator stays on but the renderer can still be toggled.
            if (animator != null && (unload == null || (unload != null && !unload.animator)))
            {
                animators.Add(animator);
            }
            if (rigidbody != null && (unload == null || (unload != null && !unload.rigidbody)))
            {
                rigidbodies.Add(rigidbody);
            }
            // Objects whose name ends with Button keep their renderer on, and names containing
            // checkpoint in any case keep their colliders.
            if (!child.name.EndsWith("Button") && renderer != null && (unload == null || (unload != null && !unload.renderer)))
            {
                renderers.Add(renderer);
            }
            if (audioSource != null && (unload == null || (unload != null && !unload.audio)))
            {
                audioSources.Add(audioSource);
            }
            if (light != null && (unload == null || (unload != null && !unload.light)))
            {
                lights.Add(light);
            }
            if (!child.name.ToLower().Contains("checkpoint") && colliders2d != null && (unload == null || (unload != null && !unload.colliders)))
            {
                foreach (Collider2D collider in colliders2d)
                {
                    // Only colliders enabled at Awake are collected, so ones disabled at that
                    // point are never turned on by a reload.
                    if (collider != null && collider.enabled)
                    {
                        colliders.Add(collider);
                    }
                }
            }
        }

        EventManager.Register(this);
    }

    private bool LegitName(GameObject objectToCheck)
    {
        // If the name contains a specific string, don't unload it
        return !objectToCheck.NameContains("DontUnload", "Dont Unload", "*");
    }


    public void ActiveCheck()
    {
        // Near a loader, the content reloads at once; on leaving, loadScene drops to false right
        // away, but the visuals turn off one second later.
        if (PerformanceHandler.IsNearAnyLoader(SceneBounds))
        {
            loadScene = true;
            UpdateSceneActiveState();
        }
        else if (loadScene)
        {
            // Adding delay for loading screen so enemies not inside screen not disappear immediately
            Invoke(nameof(UpdateSceneActiveState), 1f);

            loadScene = false;
        }

        // Colliders stay on near a collider loader or while the content is loaded, so an area far
        // from loaders but near a collider loader keeps its colliders with its renderers off.
        if (PerformanceHandler.IsNearAnyColliderLoader(SceneBounds) || loadScene)
        {
            loadColliders = true;
            UpdateSceneCollidersActiveState();
        }
        else if (loadColliders)
        {
            // Adding delay for loading screen so enemies not inside screen not die immediately
            Invoke(nameof(UpdateSceneCollidersActiveState), 1f);

            loadColliders = false;
        }
    }

    public bool NearScene(GameObject obj)
    {
        // The object counts as near when its position is at most 5 units from the point
        // ClosestPoint returns for it.
        Vector2 pointWithinBounds = SceneBounds.ClosestPoint(obj);

        return Vector2.Distance(obj.transform.position, pointWithinBounds) <= 5;
    }

    public bool InScene(GameObject obj) => InScene(obj.transform.position);

    public bool InScene(Vector2 position)
    {
        // The Vector2 converts with z 0, so only bounds that span z 0 can contain any point.
        return SceneBounds.Contains(position);
    }

    private void UpdateSceneActiveState()
    {
        // When the whole object has just been switched off, there is nothing left to toggle.
        if (!GameObjectActiveCheck()) return;
        SetActive(IsSceneLoaded);
    }

    public void UpdateSceneCollidersActiveState()
    {
        if (!GameObjectActiveCheck()) return;
        SetCollidersActive(AreSceneCollidersLoaded);
    }

    public void ForceSetAllActive(bool value)
    {
        // With canDisableGameObject set, the override forces the object on for true and off for
        // false, regardless of the loaded flags.
        GameObjectActiveCheck(value);
        SetActive(value);
        SetCollidersActive(value);
    }

    public void SetActive(bool value)
    {
        // Cancelling the queued delayed update stops a pending unload from undoing this call.
        CancelInvoke(nameof(UpdateSceneActiveState));

        // Loops run backwards so that RemoveAt on destroyed entries does not skip the next
        // element.
        for (int i = renderers.Count - 1; i >= 0; i--)
            if (renderers[i] != null)
            {
                if (renderers[i].enabled != value) renderers[i].enabled = value;
            }
            else renderers.RemoveAt(i);

        for (int i = animators.Count - 1; i >= 0; i--)
            if (animators[i] != null)
            {
                if (animators[i].enabled != value) animators[i].enabled = value;
            }
            else animators.RemoveAt(i);

        for (int i = audioSources.Count - 1; i >= 0; i--)
            if (audioSources[i] != null)
            {
                if (audioSources[i].enabled != value) audioSources[i].enabled = value;
            }
            else audioSources.RemoveAt(i);

        for (int i = lights.Count - 1; i >= 0; i--)
            if (lights[i] != null)
            {
                if (lights[i].enabled != value) lights[i].enabled = value;
            }
            else lights.RemoveAt(i);

        for (int i = rigidbodies.Count - 1; i >= 0; i--)
            if (rigidbodies[i] != null)
            {
                if (rigidbodies[i].simulated != value)
                {
                    // On unload, the body type is saved and then isKinematic is set true; on
                    // reload, the saved type is restored, or isKinematic is cleared when none was
                    // saved.
                    if (!value) bodyTypes[rigidbodies[i]] = rigidbodies[i].bodyType;
                    if (value && bodyTypes.TryGetValue(rigidbodies[i], out RigidbodyType2D type)) rigidbodies[i].bodyType = type;
                    else rigidbodies[i].isKinematic = !value;
                    rigidbodies[i].simulated = value;
                }
            }
            else rigidbodies.RemoveAt(i);
    }

    public void ForceSetCollidersActive(bool value)
    {
        GameObjectActiveCheck(value);
        SetCollidersActive(value);
    }

    public void SetCollidersActive(bool value)
    {
        // Same pattern as SetActive, for the collected colliders only.
        CancelInvoke(nameof(UpdateSceneCollidersActiveState));

        for (int i = colliders.Count - 1; i >= 0; i--)
            if (colliders[i] != null)
            {
                if (colliders[i].enabled != value) colliders[i].enabled = value;
            }
            else colliders.RemoveAt(i);
    }

    private bool GameObjectActiveCheck(bool? overrideValue = null)
    {
        if (canDisableGameObject)
        {
            // With canDisableGameObject, a null override follows AreSceneCollidersLoaded, true
            // forces the object on and false forces it off; a false return tells callers to skip
            // toggling.
            if ((AreSceneCollidersLoaded || overrideValue != null) && overrideValue != false)
                gameObject.SetActiveSafe(true);
            else
            {
                gameObject.SetActiveSafe(false);
                return false;
            }
        }

        return true;
    }
}
