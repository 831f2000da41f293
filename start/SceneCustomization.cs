using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The character's parts in the order of their enums, as many as CCTree's lists hold (its shoes in pairs);
        /// a mustache and a beard can be none, the customization's first choice.</summary>
        static readonly (string part, int count, bool none)[] LookParts =
            { ("Body", 5, false), ("Eyes", 18, false), ("Mustache", 7, true), ("Mouth", 13, false), ("Beard", 7, true), ("Shoes", 5, false) };

        /// <summary>The character customization on the interface, which a new account sees first: a preview image for each
        /// part, left and right arrows that change each part, a row of colours for the body and one for the shoes,
        /// Randomize and Done. The player's look (CharacterCustomizationInstance), the PlayerPreview camera whose picture
        /// the inventory shows, with a CCTree there, follow it.</summary>
        static partial void Customization()
        {
            var canvas = GameObject.Find("Interface").transform;
            var root = Make("Character Customization", canvas, typeof(CharacterCustomization));
            var customization = root.GetComponent<CharacterCustomization>();
            string[] available = { "availableBodies", "availableEyes", "availableMustaches", "availableMouths", "availableBeards", "availableShoes" };
            string[] previews = { "bodyPreviewImage", "eyePreviewImage", "mustachePreviewImage", "mouthPreviewImage", "beardPreviewImage" };
            Action<bool>[] changes = { customization.ChangeBody, customization.ChangeEyes, customization.ChangeMustache, customization.ChangeMouth, customization.ChangeBeard, customization.ChangeShoes };
            Button first = null;
            for (int i = 0; i < LookParts.Length; i++)
            {
                var (part, count, none) = LookParts[i];
                Set(customization, available[i], Enumerable.Range(none ? 0 : 1, none ? count + 1 : count).Select(n => n == 0 ? null : Sprite.Blank(part + " " + n)).ToArray());
                if (i < previews.Length) Set(customization, previews[i], At(Add<Image>(part + " Preview", root.transform), -600, 250 - i * 70));
                var change = changes[i];
                At(Button(part + " Left", root.transform, () => change(false), "<"), -150, 250 - i * 70);
                var right = At(Button(part + " Right", root.transform, () => change(true), ">"), 150, 250 - i * 70);
                first ??= right;
            }
            Set(customization, "shoePreviewImages", new[] { At(Add<Image>("Left Shoe Preview", root.transform), -630, -100), At(Add<Image>("Right Shoe Preview", root.transform), -570, -100) });
            // the colours are the game's own (CColor's CCBody... and CCShoes...)
            Set(customization, "availableBodyColors", Colours("CCBody"));
            Set(customization, "availableShoeColors", Colours("CCShoes"));
            Set(customization, "bodyColorOptionsBase", ColourRow("Body Colours", root.transform, -270));
            Set(customization, "shoeColorOptionsBase", ColourRow("Shoe Colours", root.transform, -340));
            Set(customization, "colorButtonPrefab", Engine.BuildAsset(ColourButton));
            At(Button("Randomize", root.transform, customization.OnRandomizeButton, "Randomize"), -100, -440);
            At(Button("Done", root.transform, customization.DoneButton, "Done"), 100, -440);
            Set(customization, "firstSelectedButton", first);
            Fill(root);

            // the player's look: a part object for each choice (none for no mustache or beard), and the generic parts
            var player = GameObject.FindGameObjectWithTag("Player");
            var look = Make("Player Look", player.transform);
            var instance = look.AddComponent<CharacterCustomizationInstance>();
            var partType = typeof(CharacterCustomizationInstance).GetNestedType("Part", BindingFlags.NonPublic);
            object Part(params GameObject[] objects) => objects.Length == 0 ? Activator.CreateInstance(partType, true)
                : Activator.CreateInstance(partType, BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { true, objects }, null);
            string[] fields = { "bodies", "eyes", "mustaches", "mouths", "beards", "shoes" };
            string[] generic = { "genericBody", "genericEyes", "genericMustache", "genericMouth", "genericBeard", "genericShoe" };
            for (int i = 0; i < LookParts.Length; i++)
            {
                var (part, count, none) = LookParts[i];
                var parts = Array.CreateInstance(partType, none ? count + 1 : count);
                for (int n = 1; n <= count; n++)
                    parts.SetValue(part == "Shoes" ? Part(LookPart(part, n, look.transform, false), LookPart(part, n, look.transform, false)) : Part(LookPart(part, n, look.transform, false)), none ? n : n - 1);
                if (none) parts.SetValue(Part(), 0);
                Set(instance, fields[i], parts);
                var genericPart = Add<SpriteRenderer>("Generic " + part, look.transform).gameObject;
                genericPart.SetActive(false);
                Set(instance, generic[i], Part(genericPart));
            }

            // the camera that pictures the player for the account's preview, its picture shown in the inventory with a CCTree
            var camera = Make("Player Preview Camera", player.transform, typeof(Camera), typeof(PlayerPreview));
            camera.GetComponent<Camera>().targetTexture = new RenderTexture(256, 256, 24);
            Fill(camera);
            var inventory = (RectTransform)Get(UnityEngine.Object.FindObjectOfType<PlayerInventory>(true), "playerRect");
            inventory.gameObject.AddComponent<RawImage>().texture = camera.GetComponent<Camera>().targetTexture;
            LookTree<CCTree>("Inventory Look", inventory);
        }

        /// <summary>The account's preview in the menu, left of its buttons: the look saved in the account's folder (the
        /// first account's, the only one the menu plays).</summary>
        static void AccountPreview(Transform accounts) => At(LookTree<CCSlotTree>("Account Preview", accounts), -500, 0).slot = 1;

        /// <summary>A CCTree or CCSlotTree on the interface, with an image for each part it shows.</summary>
        static T LookTree<T>(string name, Transform parent) where T : MonoBehaviour
        {
            var tree = Make(name, parent).AddComponent<T>();
            Set(tree, "image", true);
            string[] fields = { "bodies", "eyes", "mustaches", "mouths", "beards", "shoes" };
            for (int i = 0; i < LookParts.Length; i++)
            {
                var (part, count, _) = LookParts[i];
                Set(tree, fields[i], Enumerable.Range(1, count).SelectMany(n => Enumerable.Repeat(n, part == "Shoes" ? 2 : 1))
                    .Select(n => LookPart(part, n, tree.transform, true)).ToArray());
            }
            return tree;
        }

        /// <summary>One choice of a part: an image or a sprite named for it ("Eyes 3"; the art is missing).</summary>
        static GameObject LookPart(string part, int n, Transform parent, bool image)
        {
            var go = Make(part + " " + n, parent, image ? typeof(Image) : typeof(SpriteRenderer));
            if (image) go.GetComponent<Image>().sprite = Sprite.Blank(part + " " + n);
            else go.GetComponent<SpriteRenderer>().sprite = Sprite.Blank(part + " " + n);
            go.SetActive(false);
            return go;
        }

        static Color[] Colours(string prefix)
            => typeof(CColor).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.Name.StartsWith(prefix)).Select(f => (Color)f.GetValue(null)).ToArray();

        static Transform ColourRow(string name, Transform parent, float y)
        {
            var row = Add<HorizontalLayoutGroup>(name, parent);
            row.spacing = 10;
            ((RectTransform)row.transform).sizeDelta = new Vector2(560, 40);
            return At(row, 0, y).transform;
        }

        /// <summary>The prefab of a colour button, which the customization copies for each colour.</summary>
        static GameObject ColourButton()
        {
            var button = Make("Colour", null, typeof(Image), typeof(Button), typeof(CharacterCustomizationColorButton), typeof(ColourButtonCall));
            Set(button.GetComponent<CharacterCustomizationColorButton>(), "image", button.GetComponent<Image>());
            return button;
        }

        /// <summary>The colour button prefab's onClick call to its own CharacterCustomizationColorButton, which each copy makes to its own.</summary>
        class ColourButtonCall : MonoBehaviour
        {
            void Awake() => GetComponent<Button>().onClick.AddListener(GetComponent<CharacterCustomizationColorButton>().OnButtonPressed);
        }
    }
}
