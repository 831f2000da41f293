/*
 * Shows the customized look on a character in the scene by turning part objects on and off and
 * tinting its body and shoes. Each instance registers OnCustomizationChanged with
 * CharacterCustomization 0.01 s after Awake and is then called on every change. For each slot it
 * uses a dedicated Part per option where one is set, and otherwise a single generic Part that
 * takes the option's sprite.
 */
using UnityEngine;
using VelsaVel.Utilities;
using System.Collections.Generic;

public class CharacterCustomizationInstance : MonoBehaviour {
    [SerializeField] private Part[] eyes = new Part[0];
    [SerializeField] private Part[] mustaches = new Part[0];
    [SerializeField] private Part[] mouths = new Part[0];
    [SerializeField] private Part[] beards = new Part[0];
    [SerializeField] private Part[] bodies = new Part[0];
    [SerializeField] private Part[] shoes = new Part[0];

    [SerializeField] private Part genericEyes;
    [SerializeField] private Part genericMustache;
    [SerializeField] private Part genericMouth;
    [SerializeField] private Part genericBeard;
    [SerializeField] private Part genericBody;
    [SerializeField] private Part genericShoe;








    /// <summary>
    /// The delay means registration runs after every Awake in the scene, so the screen's static
    /// instance is already set when Register checks it.
    /// </summary>
    private void Awake() => Invoke(nameof(LateStart), 0.01f);






    private void LateStart() => CharacterCustomization.Register(this, OnCustomizationChanged);

    private void OnCustomizationChanged(CharacterCustomization details) {
        UpdateActiveVisual(details.selectedEyeIndex, eyes, genericEyes, details.availableEyes);
        UpdateActiveVisual(details.selectedMustacheIndex, mustaches, genericMustache, details.availableMustaches);
        UpdateActiveVisual(details.selectedMouthIndex, mouths, genericMouth, details.availableMouths);
        UpdateActiveVisual(details.selectedBeardIndex, beards, genericBeard, details.availableBeards);
        // The body and shoe colours are read from the screen's colour arrays at the selected
        // colour index.
        UpdateActiveVisual(details.selectedBodyIndex, details.availableBodyColors[details.selectedBodyColorIndex], bodies, genericBody, details.availableBodies);
        UpdateActiveVisual(details.selectedShoeIndex, details.availableShoeColors[details.selectedShoeColorIndex], shoes, genericShoe, details.availableShoes);
    }

    /// <summary>
    /// Hides the generic part first, then walks every option in the screen's sprite list. A valid
    /// dedicated part is shown only when it is the selected one, and a selected option without one
    /// uses the generic part with that option's sprite. For example, with two dedicated parts, five
    /// sprites and index 3, both dedicated parts are hidden and the generic part shows sprite 3. An
    /// empty items array leaves only the generic part hidden.
    /// </summary>
    private void UpdateActiveVisual(int index, Part[] items, Part genericItem, Sprite[] genericValues) {
        genericItem.SetActive(false);

        if (!items.IsNullOrEmpty()) {
            for (int i = 0; i < genericValues.Length; i++) {
                if (i < items.Length && items[i].IsValid())
                    items[i].SetActive(index.Equals(i));

                else if (index.Equals(i)) {
                    genericItem.SetSprite(genericValues[i]);
                    genericItem.SetActive(true);
                }
            }
        }
    }
    /// <summary>
    /// Same walk as the sprite-only version, but the colour goes to every valid dedicated part,
    /// selected or not, and to the generic part when it is used.
    /// </summary>
    private void UpdateActiveVisual(int index, Color color, Part[] items, Part genericItem, Sprite[] genericValues) {
        genericItem.SetActive(false);

        if (!items.IsNullOrEmpty()) {
            for (int i = 0; i < genericValues.Length; i++) {
                if (i < items.Length && items[i].IsValid()) {
                    items[i].SetColor(color);
                    items[i].SetActive(index.Equals(i));
                }
                else if (index.Equals(i)) {
                    genericItem.SetSprite(genericValues[i]);
                    genericItem.SetColor(color);
                    genericItem.SetActive(index.Equals(i));
                }
            }
        }
    }







    /// <summary>
    /// One option's objects plus the renderers that receive its sprite and colour changes.
    /// </summary>
    [System.Serializable]
    internal class Part {
        [Tooltip("The base objects of this part.")]
        [SerializeField] private GameObject[] objects;
        [Tooltip("Assign these if colours need to be changed.")]
        [SerializeField] private SpriteRenderer[] renderers;

        /// <summary>
        /// Name of the first object, or "NULL" when there is none.
        /// </summary>
        internal string DisplayName => objects == null || objects.Length == 0 || objects[0] == null ? "NULL" : objects[0].name;
        internal Part() { }
        /// <summary>
        /// With tryGetRenderers set, renderers are gathered from every object's children, including
        /// inactive ones.
        /// </summary>
        internal Part(bool tryGetRenderers, params GameObject[] objects) {
            this.objects = objects;

            if (tryGetRenderers) {
                List<SpriteRenderer> newRenders = new List<SpriteRenderer>();
                foreach (GameObject obj in objects)
                    newRenders.AddAll(obj.GetComponentsInChildren<SpriteRenderer>(true));
                renderers = newRenders.ToArray();
            }
        }


        internal void SetActive(bool value) => objects.SetAllActive(value);
        internal void SetSprite(Sprite value) => renderers.SetAllSprites(value);
        internal void SetColor(Color value) => renderers.SetAllColors(value);
        /// <summary>
        /// Empty only when both arrays are missing or zero-length; IsValid treats such a part as
        /// not set.
        /// </summary>
        internal bool IsEmpty() => (objects == null || objects.Length < 1) && (renderers == null || renderers.Length < 1);
    }
}

internal static class CharacterCustomizationInstanceExtensions {
    internal static bool IsValid(this CharacterCustomizationInstance.Part part) => part != null && !part.IsEmpty();
}
