/*
 * Checks the character customization screen end to end: a look is chosen with arrows and pointer
 * clicks, Done is pressed, and the game and menu scenes are booted again to see the look come back
 * from the saved files. Open and Look read the screen's presence and the static
 * CharacterCustomization fields. ResetValues is called before each reboot so the asserts depend on
 * what was loaded, not on values left in memory.
 */
using System.IO;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CustomizationTests
    {
        /// <summary>
        /// True while an object named Character Customization exists, which is how the tests tell
        /// whether the screen is showing.
        /// </summary>
        static bool Open => GameObject.Find("Character Customization") != null;

        /// <summary>
        /// Joins the eight static look fields with commas so two whole looks compare in one assert.
        /// The order must match the default look built in the second test.
        /// </summary>
        static string Look => string.Join(",", CharacterCustomization.body, CharacterCustomization.eyes, CharacterCustomization.mustache,
            CharacterCustomization.mouth, CharacterCustomization.beard, CharacterCustomization.shoes, CharacterCustomization.bodyColour, CharacterCustomization.shoesColour);

        [Fact]
        public void ALookChosenWithTheArrowsAndDoneIsKeptInTheNextRunWhereTheInventoryAndTheAccountPreviewShowIt()
        {
            using var play = new Play("Game", pickLook: true);
            play.Run(0.5f);
            Assert.True(Open);
            // each row's arrows are each other's neighbours
            play.Type("down down down left");
            Assert.Equal("Mouth Left", UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name);
            // Undoes the moves, so the next script starts again from Body Right.
            play.Type("right up up up");

            // Body Right is selected first: down to Eyes Right, twice; then a mustache, and Done; the game's save (by the
            // checkpoint where the player stands) is written two seconds in, without which the look is dropped
            play.Type("down enter enter point:Mustache_Right click point:Done click wait:2");
            Assert.False(Open);
            Assert.True(File.Exists(SData.CurrentAccountPath() + "Character Customization Data.secure"));
            Assert.True(File.Exists(SData.CurrentAccountPath() + "account_preview.png"));

            CharacterCustomization.ResetValues();
            Start.Game.Boot(play.Data, "Game");
            play.Run(0.5f);
            Assert.False(Open);
            // Two enters on Eyes Right move Eyes1 on to Eyes3, and the mustache arrow gives
            // Mustache1. After ResetValues these values can only have come from the saved data.
            Assert.Equal((Eyes.Eyes3, Mustache.Mustache1), (CharacterCustomization.eyes, CharacterCustomization.mustache));
            play.Type("tab");
            var tree = Object.FindObjectOfType<CCTree>();
            // The asserts expect eyes index 2 and mustaches index 0 active in the inventory tree,
            // with eyes index 0 (the default) hidden.
            Assert.True(tree.eyes[2].activeSelf && tree.mustaches[0].activeSelf);
            Assert.False(tree.eyes[0].activeSelf);

            // The Menu scene shows the same look on the account preview, which is read through
            // CCSlotTree rather than CCTree.
            Start.Game.Boot(play.Data, "Menu");
            var preview = Object.FindObjectOfType<CCSlotTree>();
            Assert.True(preview.eyes[2].activeSelf && preview.mustaches[0].activeSelf);
            Assert.False(preview.eyes[0].activeSelf);
        }

        [Fact]
        public void TheFirstLookKeptAsItIsIsAskedForAgainButOneRandomizedInTheConsoleIsKept()
        {
            using var play = new Play("Game", pickLook: true);
            play.Run(0.5f);
            play.Type("point:Done click wait:2");
            Start.Game.Boot(play.Data, "Game");
            play.Run(0.5f);
            // Pressing Done on the untouched first look does not count as a choice, so the screen
            // opens again on the next boot.
            Assert.True(Open);

            play.Type("point:Done click ` wait:0.2 text:randomize enter");
            string randomized = Look;
            // The comma-joined default look; if randomize happened to return it, this assert would
            // fail.
            Assert.NotEqual(randomized, string.Join(",", Body.Body1, Eyes.Eyes1, Mustache.None, Mouth.Mouth1, Beard.None, Shoes.Shoes1, CColor.CCBodyNormal, CColor.CCShoesNormal));
            CharacterCustomization.ResetValues();
            Start.Game.Boot(play.Data, "Game");
            play.Run(0.5f);
            Assert.False(Open);
            Assert.Equal(randomized, Look);
        }
    }
}
