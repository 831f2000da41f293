/*
 * Runs the character-customization screen: it holds the chosen index for each face, body and shoe
 * option, changes those indexes from arrow, colour and randomize buttons, and redraws the preview
 * images after every change. Every change goes through TriggerCustomizationChanged, which first
 * calls the listeners added by Register, then copies the look into the static fields other code
 * reads, then updates the previews. Awake sets the static instance, and LateStart runs 0.02 s
 * later to load the saved look and show the screen only when no customized look was loaded.
 * DoneButton and Randomize save the look as a Data record through DataManager.
 */
using UnityEngine;
using VelsaVel.EasyAudio;
using System;
using UnityEngine.UI;
using VelsaVel.Utilities;
using System.Collections.Generic;

public class CharacterCustomization : BasicUI {
    /// <summary>
    /// Appended to SData.dataPath to form the save location; Load also deletes this name when there
    /// is no main account save.
    /// </summary>
    private const string dataFileName = "Character Customization Data.secure";
    [SerializeField] private Button firstSelectedButton;
    /// <summary>
    /// Each option array is indexed directly by the matching selected index; the preview and colour
    /// helpers treat an empty array as having no options instead of indexing it.
    /// </summary>
    [SerializeField] internal Sprite[] availableEyes = new Sprite[0];
    [SerializeField] internal Sprite[] availableMustaches = new Sprite[0];
    [SerializeField] internal Sprite[] availableMouths = new Sprite[0];
    [SerializeField] internal Sprite[] availableBeards = new Sprite[0];
    [SerializeField] internal Sprite[] availableBodies = new Sprite[0];
    [SerializeField] internal Color[] availableBodyColors = new Color[0];
    [SerializeField] internal Sprite[] availableShoes = new Sprite[0];
    [SerializeField] internal Color[] availableShoeColors = new Color[0];
    [SerializeField] private GameObject colorButtonPrefab;
    [SerializeField] private Image eyePreviewImage;
    /// <summary>
    /// After arrow or random changes, LoopIndexCheck wraps each part index back into 0 to count -
    /// 1; colour buttons set the colour indexes directly to their own array position.
    /// </summary>
    internal int selectedEyeIndex;
    [SerializeField] private Image mustachePreviewImage;
    internal int selectedMustacheIndex;
    [SerializeField] private Image mouthPreviewImage;
    internal int selectedMouthIndex;
    [SerializeField] private Image beardPreviewImage;
    internal int selectedBeardIndex;
    [SerializeField] private Image bodyPreviewImage;
    internal int selectedBodyIndex;
    [SerializeField] private Transform bodyColorOptionsBase;
    internal int selectedBodyColorIndex;
    [SerializeField] private Image[] shoePreviewImages;
    internal int selectedShoeIndex;
    [SerializeField] private Transform shoeColorOptionsBase;
    internal int selectedShoeColorIndex;

    /// <summary>
    /// The single live screen, assigned in Awake; while it is null, Register and Randomize do
    /// nothing and IsEliteDesign returns false.
    /// </summary>
    private static CharacterCustomization instance = null;

    /// <summary>
    /// Multicast callback built up by Register and invoked with this screen at the start of each
    /// TriggerCustomizationChanged.
    /// </summary>
    private Action<CharacterCustomization> onCustomizationChanged;


    private static string dataPath => SData.dataPath + dataFileName;

    /// <summary>
    /// True only when a screen exists and CColor.Diff between the chosen body colour and yellow is
    /// 0.5 or less.
    /// </summary>
    public static bool IsEliteDesign => instance != null && CColor.Diff(instance.SelectedBodyColor, Color.yellow) <= 0.5f;

    /// <summary>
    /// An empty colour array yields black instead of indexing; otherwise the selected colour index
    /// must lie within the array.
    /// </summary>
    protected Color SelectedBodyColor => availableBodyColors.IsNullOrEmpty() ? Color.black : availableBodyColors[selectedBodyColorIndex];
    protected Color SelectedShoeColor => availableShoeColors.IsNullOrEmpty() ? Color.black : availableShoeColors[selectedShoeColorIndex];
    public override bool IsCoreElement => true;
    /// <summary>
    /// Set when the screen is shown and by Data.Apply; LateStart shows the screen only while this
    /// is still false.
    /// </summary>
    protected bool wasShown;
    /// <summary>
    /// Awake publishes the instance and builds the colour buttons at once, but loading waits 0.02
    /// s, so a CharacterCustomizationInstance that registers after its own 0.01 s delay is already
    /// subscribed when Load fires the first change.
    /// </summary>
    protected override void Awake() {
        instance = this;

        base.Awake();

        InitializeColorOptions();
        Invoke("LateStart", 0.02f);
    }
    /// <summary>
    /// Creates one button per colour under each container and gives it its array position and a
    /// callback that stores that position as the selected colour; a missing container skips that
    /// group.
    /// </summary>
    private void InitializeColorOptions() {
        if (bodyColorOptionsBase != null) {
            for (int i = 0; i < availableBodyColors.Length; i++) {
                Instantiate(colorButtonPrefab, bodyColorOptionsBase).GetComponent<CharacterCustomizationColorButton>().Initialize(i, availableBodyColors[i],
                    OnChangeBodyColorButton);
            }
        }

        if (shoeColorOptionsBase != null) {
            for (int i = 0; i < availableShoeColors.Length; i++) {
                Instantiate(colorButtonPrefab, shoeColorOptionsBase).GetComponent<CharacterCustomizationColorButton>().Initialize(i, availableShoeColors[i],
                    OnChangeShoeColorButton);
            }
        }
    }
    /// <summary>
    /// Load can set wasShown through Data.Apply, so a loaded customized look keeps the screen
    /// hidden, while a missing or all-zero save shows it.
    /// </summary>
    private void LateStart() {
        Load();
        SetActive(!wasShown);
    }


    /// <summary>
    /// Showing or hiding the screen also passes the opposite value to Player.SetAllowed; showing
    /// marks wasShown and puts the selection on firstSelectedButton.
    /// </summary>
    public override void SetActive(bool value) {
        base.SetActive(value);

        gameObject.SetActiveSafe(value);
        Player.SetAllowed(!value, this);
        if (value) {
            wasShown = true;
            firstSelectedButton.SetSelected(true);
        }
    }

    /// <summary>
    /// The colour index comes from the button's array position, so no wrap check is needed before
    /// refreshing.
    /// </summary>
    private void OnChangeBodyColorButton(int newColorIndex) {
        selectedBodyColorIndex = newColorIndex;
        TriggerCustomizationChanged();
    }
    private void OnChangeShoeColorButton(int newColorIndex) {
        selectedShoeColorIndex = newColorIndex;
        TriggerCustomizationChanged();
    }



    /// <summary>
    /// Static entry that randomizes the current screen and then saves it; with no screen, both
    /// calls are skipped.
    /// </summary>
    public static void Randomize() {
        instance?.OnRandomizeButton();
        instance?.Save();
    }
    /// <summary>
    /// Colours are drawn from CRandom.RangeS over each colour array's length, while each part index
    /// is shifted by a random offset and then wrapped. Each shift triggers its own refresh, so
    /// listeners are called six times.
    /// </summary>
    public void OnRandomizeButton() {
        PlayButtonAudio();
        selectedBodyColorIndex = CRandom.RangeS(0, availableBodyColors.Length);
        selectedShoeColorIndex = CRandom.RangeS(0, availableShoeColors.Length);
        // Wrapping resets the index rather than taking a remainder: with 5 bodies, index 2 plus 7
        // gives 9, which becomes 0, and index 2 minus 8 gives -6, which becomes 4.
        DoIndexChangeWork(GetRandomChangeValue(), ref selectedBodyIndex, availableBodies.Length);
        DoIndexChangeWork(GetRandomChangeValue(), ref selectedEyeIndex, availableEyes.Length);
        DoIndexChangeWork(GetRandomChangeValue(), ref selectedMustacheIndex, availableMustaches.Length);
        DoIndexChangeWork(GetRandomChangeValue(), ref selectedMouthIndex, availableMouths.Length);
        DoIndexChangeWork(GetRandomChangeValue(), ref selectedBeardIndex, availableBeards.Length);
        DoIndexChangeWork(GetRandomChangeValue(), ref selectedShoeIndex, availableShoes.Length);
    }

    /// <summary>
    /// Offset for DoIndexChangeWork, drawn from CRandom.RangeS with the bounds -10 and 10.
    /// </summary>
    protected int GetRandomChangeValue() => CRandom.RangeS(-10, 10);

    /// <summary>
    /// Saves before hiding, so the stored Data matches the look that was confirmed, then shows the
    /// tutorial prompt.
    /// </summary>
    public void DoneButton() {
        PlayButtonAudio();
        Save();
        SetActive(false);
        Tutorial.ShowPrompt();
    }

    /// <summary>
    /// Each Change method steps its index by +1 when right is true and by -1 when it is false,
    /// wrapping at both ends.
    /// </summary>
    public void ChangeBody(bool right) {
        PlayButtonAudio();
        DoIndexChangeWork(right, ref selectedBodyIndex, availableBodies.Length);
    }
    public void ChangeEyes(bool right) {
        PlayButtonAudio();
        DoIndexChangeWork(right, ref selectedEyeIndex, availableEyes.Length);
    }
    public void ChangeMustache(bool right) {
        PlayButtonAudio();
        DoIndexChangeWork(right, ref selectedMustacheIndex, availableMustaches.Length);
    }
    public void ChangeMouth(bool right) {
        PlayButtonAudio();
        DoIndexChangeWork(right, ref selectedMouthIndex, availableMouths.Length);
    }
    public void ChangeBeard(bool right) {
        PlayButtonAudio();
        DoIndexChangeWork(right, ref selectedBeardIndex, availableBeards.Length);
    }
    public void ChangeShoes(bool right) {
        PlayButtonAudio();
        DoIndexChangeWork(right, ref selectedShoeIndex, availableShoes.Length);
    }



    private void PlayButtonAudio() => EasyAudioCore.PlayClip(EasyAudioCore.ClipTag.ClickSmooth, volume: 1f, playAsSFX: true, playOnlyOneInstance: false);
    /// <summary>
    /// Maps the direction flag to a step of +1 or -1.
    /// </summary>
    private void DoIndexChangeWork(bool legacyRightValue, ref int selectedIndex, int optionsCount) => DoIndexChangeWork(legacyRightValue ? 1 : -1, ref selectedIndex, optionsCount);
    /// <summary>
    /// Adds the step, wraps the index into range, then refreshes the listeners, the statics and the
    /// previews.
    /// </summary>
    private void DoIndexChangeWork(int changeToSelectedIndex, ref int selectedIndex, int optionsCount) {
        selectedIndex += changeToSelectedIndex;
        LoopIndexCheck(ref selectedIndex, optionsCount);
        TriggerCustomizationChanged();
    }
    /// <summary>
    /// Values at or past the count become 0 and negative values become count - 1; with a count of 0
    /// the index ends at 0 or -1.
    /// </summary>
    private void LoopIndexCheck(ref int index, int optionsCount) {
        if (index >= optionsCount)
            index = 0;
        else if (index < 0)
            index = optionsCount - 1;
    }
    /// <summary>
    /// Listeners run before the statics are updated, so a callback that reads the static fields
    /// still sees the previous look.
    /// </summary>
    private void TriggerCustomizationChanged() {
        onCustomizationChanged?.Invoke(this);
        // Building a Data snapshot reuses its index-to-enum casts and its colour conversion to
        // fill the static fields.
        CCData look = new Data(this);
        body = look.body; eyes = look.eyes; mustache = look.mustache; mouth = look.mouth; beard = look.beard; shoes = look.shoes;
        bodyColour = look.bodyColour.color; shoesColour = look.shoesColour.color;

        UpdateVisual(eyePreviewImage, selectedEyeIndex, availableEyes);
        UpdateVisual(mustachePreviewImage, selectedMustacheIndex, availableMustaches);
        UpdateVisual(mouthPreviewImage, selectedMouthIndex, availableMouths);
        UpdateVisual(beardPreviewImage, selectedBeardIndex, availableBeards);

        // The body and shoes take both a sprite and a tint: the sprite pass sets the shape and the
        // colour pass tints the same images.
        UpdateVisual(bodyPreviewImage, selectedBodyIndex, availableBodies);
        UpdateVisual(bodyPreviewImage, selectedBodyColorIndex, availableBodyColors);
        UpdateVisuals(shoePreviewImages, selectedShoeIndex, availableShoes);
        UpdateVisuals(shoePreviewImages, selectedShoeColorIndex, availableShoeColors);
    }

    /// <summary>
    /// Applies the same sprite choice to every shoe image, so all shoe previews match.
    /// </summary>
    private void UpdateVisuals(Image[] images, int index, Sprite[] values) {
        if (!images.IsNullOrEmpty()) {
            foreach (Image image in images) {
                UpdateVisual(image, index, values);
            }
        }
    }
    /// <summary>
    /// An index past the end of the array clears the sprite and hides the image; a missing or empty
    /// array leaves the image unchanged.
    /// </summary>
    private void UpdateVisual(Image image, int index, Sprite[] values) {
        if (image != null && !values.IsNullOrEmpty()) {
            Sprite newSprite = index < values.Length ? values[index] : null;
            image.sprite = newSprite;
            image.enabled = newSprite != null;
        }
    }


    private void UpdateVisuals(Image[] images, int index, Color[] values) {
        if (!images.IsNullOrEmpty()) {
            foreach (Image image in images) {
                UpdateVisual(image, index, values);
            }
        }
    }
    /// <summary>
    /// An out-of-range index or an empty colour array keeps the image's current tint.
    /// </summary>
    private void UpdateVisual(Image image, int index, Color[] values) {
        if (image != null && !values.IsNullOrEmpty() && index < values.Length) {
            image.color = values[index];
        }
    }



    /// <summary>
    /// Lets Register skip an instance that is already subscribed, so its callback is not added
    /// twice.
    /// </summary>
    private List<CharacterCustomizationInstance> registeredInstances = new List<CharacterCustomizationInstance>();
    /// <summary>
    /// Adds the callback only once per instance and only while a screen exists; a call made before
    /// the screen's Awake is dropped, not queued.
    /// </summary>
    public static void Register(CharacterCustomizationInstance instance, Action<CharacterCustomization> onCustomizationChanged) {
        if (CharacterCustomization.instance != null && instance != null && !CharacterCustomization.instance.registeredInstances.Contains(instance)) {
            CharacterCustomization.instance.registeredInstances.Add(instance);
            CharacterCustomization.instance.onCustomizationChanged += onCustomizationChanged;
        }
    }




    /// <summary>
    /// Static copy of the current look for code outside the screen; TriggerCustomizationChanged
    /// keeps it in step and ResetValues restores it.
    /// </summary>
    public static Body body = Body.Body1;
    public static Eyes eyes = Eyes.Eyes1;
    public static Mustache mustache = Mustache.None;
    public static Mouth mouth = Mouth.Mouth4;
    public static Beard beard = Beard.None;
    public static Shoes shoes = Shoes.Shoes1;
    [Space(4)]
    public static Color bodyColour = CColor.CCBodyNormal;
    public static Color shoesColour = CColor.CCShoesNormal;



    [Space(8)]
    static bool shown = false;

    /// <summary>
    /// Restores the static look to the same defaults as the field initialisers and clears shown;
    /// the screen's indexes and its save file are left untouched.
    /// </summary>
    public static void ResetValues() {
        CharacterCustomization.body = Body.Body1;
        CharacterCustomization.eyes = Eyes.Eyes1;
        CharacterCustomization.mustache = Mustache.None;
        CharacterCustomization.mouth = Mouth.Mouth4;
        CharacterCustomization.beard = Beard.None;
        CharacterCustomization.shoes = Shoes.Shoes1;
        CharacterCustomization.bodyColour = CColor.CCBodyNormal;
        CharacterCustomization.shoesColour = CColor.CCShoesNormal;

        CharacterCustomization.shown = false;
    }

    /// <summary>
    /// Saves the preview image first, then writes a Data snapshot of the current indexes and
    /// colours to dataPath.
    /// </summary>
    private void Save() {
        PlayerPreview.SavePreviewImage();
        DataManager.Save(new Data(this), dataPath);
    }
    /// <summary>
    /// Without a main account save, the customization file is deleted first, so an old look is not
    /// loaded. Apply runs only when DataManager returns data, but the refresh afterwards runs
    /// either way, so the previews match the current indexes even when there is no file.
    /// </summary>
    private void Load() {
        if (!SData.AccountMainSaveDataExists)
            SData.Delete(dataFileName);

        DataManager.Load<Data>(dataPath)?.Apply(this);
        if (instance != null)
            instance.TriggerCustomizationChanged();
    }










    /// <summary>
    /// Serializable save record: the private fields hold the raw indexes used to restore the
    /// screen, while the inherited CCData fields hold the same look as enums and colour data.
    /// </summary>
    [System.Serializable]
    internal class Data : CCData {
        private int selectedEyeIndex;
        private int selectedMustacheIndex;
        private int selectedMouthIndex;
        private int selectedBeardIndex;
        private int selectedBodyIndex;
        private int selectedBodyColorIndex;
        private int selectedShoeIndex;
        private int selectedShoeColorIndex;

        /// <summary>
        /// Colour indexes are not checked, so a save with every part at index 0 counts as unused
        /// even if its colours differ.
        /// </summary>
        private bool Unused => selectedEyeIndex == 0 && selectedMustacheIndex == 0 && selectedMouthIndex == 0 && selectedBeardIndex == 0 &&
            selectedBodyIndex == 0 && selectedShoeIndex == 0;

        internal Data(CharacterCustomization instance) {
            selectedEyeIndex = instance.selectedEyeIndex;
            selectedMustacheIndex = instance.selectedMustacheIndex;
            selectedMouthIndex = instance.selectedMouthIndex;
            selectedBeardIndex = instance.selectedBeardIndex;
            selectedBodyIndex = instance.selectedBodyIndex;
            selectedBodyColorIndex = instance.selectedBodyColorIndex;
            selectedShoeIndex = instance.selectedShoeIndex;
            selectedShoeColorIndex = instance.selectedShoeColorIndex;
            // Each index is cast straight to its enum, so index 2 becomes the member whose value
            // is 2.
            body = (Body)selectedBodyIndex; eyes = (Eyes)selectedEyeIndex; mustache = (Mustache)selectedMustacheIndex;
            mouth = (Mouth)selectedMouthIndex; beard = (Beard)selectedBeardIndex; shoes = (Shoes)selectedShoeIndex;
            bodyColour = new ColourSaveData(instance.SelectedBodyColor);
            shoesColour = new ColourSaveData(instance.SelectedShoeColor);
        }

        /// <summary>
        /// Writes the indexes back without range checks and marks the screen as already shown when
        /// any part index is non-zero.
        /// </summary>
        internal void Apply(CharacterCustomization instance) {
            instance.selectedEyeIndex = selectedEyeIndex;
            instance.selectedMustacheIndex = selectedMustacheIndex;
            instance.selectedMouthIndex = selectedMouthIndex;
            instance.selectedBeardIndex = selectedBeardIndex;
            instance.selectedBodyIndex = selectedBodyIndex;
            instance.selectedBodyColorIndex = selectedBodyColorIndex;
            instance.selectedShoeIndex = selectedShoeIndex;
            instance.selectedShoeColorIndex = selectedShoeColorIndex;
            instance.wasShown = !Unused;
            instance.TriggerCustomizationChanged();
        }
    }
}



/// <summary>
/// Serializable look record; these initialisers are the values a new object holds until its fields
/// are assigned.
/// </summary>
[Serializable]
public class CCData {
    public Body body;
    public Eyes eyes;
    public Mustache mustache;
    public Mouth mouth = Mouth.Mouth4;
    public Beard beard;
    public Shoes shoes;
    public ColourSaveData bodyColour = new ColourSaveData(0.77f, 1.0f, 0.243f, 1f);
    public ColourSaveData shoesColour = new ColourSaveData(1f, 0.0f, 0.0f, 1f);
    public bool used;
}
