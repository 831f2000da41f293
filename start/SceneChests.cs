/*
 * Sets up storage at scene build: Chests puts a chest manager with its window and a furnaces
 * manager with a furnace window and a sawmill window under the Interface canvas, each with the
 * player's slots beside it, then places one chest and one furnace in the world near the player.
 * Furnace gives a furnace object its paired input and output inventories and slot prefabs.
 * PlayerSlots adds the player's inventory view to a window and sizes that window. SlotPrefab
 * builds the UI slot objects that the chest and furnaces use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandIn;
using VelsaVel.EasyAudio;
using VelsaVel.EasyInventory;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>A chest and a furnace beside the player, and the windows that show them (with the player's slots).</summary>
        static partial void Chests()
        {
            // All windows hang under the object named Interface; if the scene has none, Find
            // returns null and this line throws.
            var canvas = GameObject.Find("Interface").transform;

            var chests = Make("Chests Manager", canvas, typeof(ChestsManager));
            var chestWindow = Make("Chest Window", chests.transform, typeof(ChestWindow), typeof(WindowColorController));
            Set(chestWindow.GetComponent<ChestWindow>(), "nameHeaderText", Add<TextMeshProUGUI>("Chest Name", chestWindow.transform));
            var chestSlots = Make("Chest Slots", chestWindow.transform, typeof(LayoutElement));
            // Three slots to a row, placed 200 left of the window's centre, opposite the player's
            // slots at +200.
            SlotGrid(chestSlots, -200, 0, 3, 3);
            // The window gets the slot grid's own LayoutElement, the one added to it when it was
            // made.
            Set(chestWindow.GetComponent<ChestWindow>(), "windowLayoutElement", chestSlots.GetComponent<LayoutElement>());
            PlayerSlots(chests.transform);
            Fill(chests);

            var furnaces = Make("Furnaces Manager", canvas, typeof(FurnacesManager));
            // The field name is built from the style, giving genericFurnaceWindow and
            // genericSawmillWindow, so a new style here needs a field of the matching name on the
            // manager.
            foreach (var style in new[] { "Furnace", "Sawmill" })
            {
                var processor = Make(style + " Window", furnaces.transform, typeof(ProcessorWindow));
                Set(processor.GetComponent<ProcessorWindow>(), "headerText", Add<TextMeshProUGUI>(style + " Name", processor.transform));
                foreach (var side in new[] { "Input", "Output" })
                {
                    var slots = Make(side + " Slots", processor.transform);
                    // Input sits at -300 and output at -140, two slots to a row, so input lies
                    // left of output.
                    SlotGrid(slots, side == "Input" ? -300 : -140, 0, 2, 1);
                    // ToLower turns the side into inputSlotsBase or outputSlotsBase.
                    Set(processor.GetComponent<ProcessorWindow>(), side.ToLower() + "SlotsBase", slots.transform);
                }
                Set(furnaces.GetComponent<FurnacesManager>(), "generic" + style + "Window", processor.GetComponent<ProcessorWindow>());
            }
            PlayerSlots(furnaces.transform);
            Fill(furnaces);

            var chest = Make("Chest", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(UniqueIdentifier), typeof(Inventory), typeof(InteractableStorage));
            // At x 11, four left of the furnace at 15, both at the same height.
            chest.transform.position = new Vector3(11, -0.6f, 0);
            chest.GetComponent<BoxCollider2D>().isTrigger = true;
            // The same string goes to the identifier and the inventory's name; changing only one
            // would leave the two ids apart.
            Set(chest.GetComponent<UniqueIdentifier>(), "value", "chest-beside-player");
            Set(chest.GetComponent<Inventory>(), "uniqueNameIdentifier", "chest-beside-player");
            var storage = chest.GetComponent<InteractableStorage>();
            Set(storage, "renderer", chest.GetComponent<SpriteRenderer>());
            // Chest slots carry Slot and ChestSlotHelper, unlike furnace slots, which carry
            // FurnaceSlot.
            Set(storage, "slotPrefab", Engine.BuildAsset(() => SlotPrefab("Chest Slot", typeof(Slot), typeof(ChestSlotHelper))));
            // Empty audio definitions for opening and closing.
            Set(storage, "openAudioDefinition", new AudioDefinition());
            Set(storage, "closeAudioDefinition", new AudioDefinition());
            Fill(chest);

            var furnace = Make("Furnace", null, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(UniqueIdentifier), typeof(InteractableFurnace));
            // Same height as the chest, four to its right.
            furnace.transform.position = new Vector3(15, -0.6f, 0);
            furnace.GetComponent<BoxCollider2D>().isTrigger = true;
            Set(furnace.GetComponent<UniqueIdentifier>(), "value", "furnace-beside-player");
            // Passing the same id as the identifier above makes its inventories
            // furnace-beside-player-input and furnace-beside-player-output.
            Furnace(furnace, "furnace-beside-player", "Furnace");
            Fill(furnace);
        }

        /// <summary>A furnace's inventories, slots (the input takes what can be baked; the output only gives, the furnace
        /// adds to it), name and sounds, its inventories saved under the id.</summary>
        static void Furnace(GameObject furnace, string id, string displayName)
        {
            var processorObject = furnace.GetComponent<InteractableFurnace>();
            foreach (var side in new[] { "input", "output" })
            {
                var inventory = Add<Inventory>(side, furnace.transform);
                // For example, furnace-beside-player-input.
                inventory.UniqueNameIdentifier = id + "-" + side;
                // The name becomes inputInventory or outputInventory; the same pattern names the
                // slot prefab fields below.
                Set(processorObject, side + "Inventory", inventory);
                var slot = Engine.BuildAsset(() => SlotPrefab(side + " Slot", typeof(FurnaceSlot)));
                // Only the input side's slot is marked as an input slot.
                Set(slot.GetComponent<FurnaceSlot>(), "isInputSlot", side == "input");
                Set(slot.GetComponent<FurnaceSlot>(), "allTypesSupported", false);
                Set(slot.GetComponent<FurnaceSlot>(), "supportedTypes", side == "input" ? new[] { ItemType.Bakeable } : new ItemType[0]);
                Set(processorObject, side + "SlotPrefab", slot);
            }
            Set(processorObject, "displayName", displayName);
            Set(processorObject, "openAudioDefinition", new AudioDefinition());
            Set(processorObject, "closeAudioDefinition", new AudioDefinition());
        }

        /// <summary>The player's slots shown beside a chest or furnace; Use moves the selected item across. A click with an
        /// item carried drops it only outside the window.</summary>
        static void PlayerSlots(Transform window)
        {
            var slots = Make("Player Inventory Instance", window, typeof(PlayerInventoryInstance)).GetComponent<PlayerInventoryInstance>();
            Set(slots, "mayItemsBeUsedViaInteractInput", true);
            ((RectTransform)window).sizeDelta = new Vector2(800, 400);
            // The only no-discard bounds are the window itself, 800 by 400 after the resize just
            // above.
            Set(slots, "noDiscardBounds", new[] { (RectTransform)window });
            // the player's slots come here while the window is open: right of the window's own, four to a row
            var slotsBase = Make("Player Slots", slots.transform);
            SlotGrid(slotsBase, 200, 0, 4, 5);
            // The grid built just above becomes the parent the player's slots are placed in.
            Set(slots, "slotsBase", slotsBase.transform);
        }

        /// <summary>A slot prefab on the UI: a RectTransform with the slot's components.</summary>
        static GameObject SlotPrefab(string name, params Type[] components)
        {
            var slot = new GameObject(name);
            // Added first, replacing the plain Transform, so the slot can be laid out on the
            // canvas.
            slot.AddComponent<RectTransform>();
            // The components are added in the order given, after the RectTransform.
            foreach (var t in components) slot.AddComponent(t);
            SlotParts(slot);
            Fill(slot);
            return slot;
        }
    }
}
