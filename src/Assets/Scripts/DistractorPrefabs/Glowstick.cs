/*
 * Fades the attached Light linearly from intensity 2 to 0 over 120 seconds in a MEC coroutine
 * started on enable. When the fade ends, a held glowstick uses up one tool-slot glowstick or
 * replaces the slot, while a world prefab replaces its parent object with an item prefab. Starting
 * it as a singleton with Overwrite keeps at most one fade per component.
 */
using System.Collections.Generic;
using UnityEngine;
using VelsaVel.EasyInventory;
using MEC;

public class Glowstick : MonoBehaviour
{
    private const float lifeTime = 120; //total lifetime of the glowstick
    private const float maxIntensity = 2f; //start intensity of the glowstick
    [SerializeField] private bool isPrefab = false;

    private Light light;

    /// <summary>
    /// The Light is fetched lazily on first use and cached after that.
    /// </summary>
    private Light SafeLight
    {
        get
        {
            if (light == null)
            {
                light = GetComponent<Light>();
            }
            return light;
        }
    }

    private CoroutineHandle consumeHandle;

    private void OnEnable()
    {
        // Enabling again while a fade is running keeps its progress instead of restarting it.
        if (consumeHandle.IsRunning == false)
        {
            StartConsume();
        }
    }

    private void StartConsume()
    {
        consumeHandle = Timing.RunCoroutineSingleton(ConsumeWork(), consumeHandle, SingletonBehavior.Overwrite);
    }

    private IEnumerator<float> ConsumeWork()
    {
        SafeLight.intensity = maxIntensity;

        float elapsedTime = 0f;

        while (elapsedTime < lifeTime)
        {
            // Example: at 60 seconds the intensity is Lerp(2, 0, 0.5) = 1.
            SafeLight.intensity = Mathf.Lerp(maxIntensity, 0f, elapsedTime / lifeTime);
            elapsedTime += Time.deltaTime;
            yield return Timing.WaitForOneFrame;
        }

        // The loop stops before the ratio reaches 1, so the light is set to exactly zero here.
        SafeLight.intensity = 0f;

        //changing currentItem (destroy glowstick object)
        OnBurnOut();
    }

    private void OnBurnOut()
    {
        if (isPrefab == false)
        {
            // A band-aid fix !
            if (PlayerInventory.IsEquiped(ItemNameID.Glowstick) == true)
            {
                // Case: Glowstick is worn and burns out.

                Slot main = PlayerInventory.GetFirstSlotOfExplicitType(ItemType.Tool);

                // With more than one in the slot, one is removed, item 177 is added and a new fade
                // starts; otherwise the slot becomes one item 177.
                if (main.IsNullOrEmpty() == false)
                {
                    if (main.Item.Count > 1)
                    {
                        int removeQuantity = 1;
                        main.RemoveCount(ref removeQuantity);
                        PlayerInventory.Add(177, 1);
                        StartConsume();
                    }
                    else
                    {
                        main.UpdateTo(new(177, 1), playAudio: true);
                    }
                }
            }

            // Band-Aid slots are not reaffected when there is no Glowstick anymore
            PlayerItemsManager.SetDirty();
        }
        else
        {
            // The prefab case uses the parent transform, so this component must sit on a child of
            // the world object.
            ItemDatabase.InstantiateItemPrefab(177, transform.parent.position, transform.parent.rotation);
            Destroy(transform.parent.gameObject);
        }
    }
}
