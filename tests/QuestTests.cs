/*
 * These tests check quests given in conversation, reading the on-screen text and answers from
 * play.Log. The cowboy is reached by walking right from the start. In one test he is met with no
 * quest, and in the other he is set mid-quest by hand with six, then seven, of item 295 in the
 * inventory. A separate test runs the enum generators into a temporary folder and compares the
 * members written with the enums compiled into the game.
 */
using System;
using System.IO;
using System.Linq;
using VelsaVel.EasyDialogue;
using Xunit;

namespace Tests
{
    public class QuestTests
    {
        [Fact]
        public void TalkingToTheCowboyAndAnsweringYesGivesHisQuest()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            play.Type("d:3.6 wait:0.5 e wait:1");
            Assert.Contains("[ui] Dialogue Text: Hello, hello! Welcome! What can I do for you?", play.Log);
            // No quest is active until the Yes answer is confirmed.
            Assert.Empty(QuestsManager.GetActiveQuests());

            // on through his lines to the question, and Enter presses the Yes button that the bar selects
            play.Type("e wait:1 e wait:1 e wait:1.5 e wait:1.5 e wait:1.5 e wait:1.5");
            Assert.Contains("[ui] Answer: Yes", play.Log);
            // Enter confirms Yes, and Q opens the quest menu whose visibility and description are
            // then checked.
            play.Type("enter wait:1.5 q wait:0.5");
            Assert.Contains("[ui] Dialogue Text: Ok, that sounds easy enough.", play.Log);
            Assert.Single(QuestsManager.GetActiveQuests());
            Assert.True(QuestMenu.Instance.IsVisible);
            Assert.Contains("[ui] Quest 1 Description: Get some spider hairs.", play.Log);
        }

        [Fact]
        public void TheEnumGeneratorsWriteTheAnnouncersAndRegionsTheGameIsBuiltWith()
        {
            // A unique temporary folder keeps runs apart. The working directory is captured so
            // that the finally block can put it back whatever the generator does to it.
            string folder = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N")), current = Directory.GetCurrentDirectory();
            try { Start.Enums.Generate(folder); }
            finally { Directory.SetCurrentDirectory(current); }
            // Each generated member line contains " = ", so the count of such lines must match the
            // number of values in the compiled enum.
            Assert.Equal(Enum.GetValues<Announcer>().Length, File.ReadAllLines(Path.Combine(folder, "Announcer.cs")).Count(l => l.Contains(" = ")));
            Assert.Equal(Enum.GetValues<VelsaVel.EasyDialogue.Region>().Length, File.ReadAllLines(Path.Combine(folder, "Region.cs")).Count(l => l.Contains(" = ")));
        }

        [Fact]
        public void TheHatIsGivenForSevenSpiderHairsAndNotForFewer()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            // mid-quest, as a saved game brings him back
            MentalCowboy.Instance.D = 12;
            MentalCowboy.Instance.ActiveQuestIndex = 1;
            // Six is one short of the seven the quest needs, so he asks again and takes none of
            // them.
            PlayerInventory.Add(295, 6);
            play.Type("d:3.6 wait:0.5 e wait:1");
            Assert.Contains("[ui] Dialogue Text: Where are the spider furs?", play.Log);
            Assert.Equal(6, PlayerInventory.ContainsCount(295));
            Assert.Single(QuestsManager.GetActiveQuests());

            // The seventh is added and the talk is replayed. All seven are taken, item 383 is
            // given once, and the quest closes.
            PlayerInventory.Add(295, 1);
            play.Type("e wait:0.5 e wait:1.5 e wait:1.5");
            Assert.Contains("[ui] Dialogue Text: Thank you so much, here is your hat.", play.Log);
            Assert.Equal(0, PlayerInventory.ContainsCount(295));
            Assert.Equal(1, PlayerInventory.ContainsCount(383));
            Assert.Empty(QuestsManager.GetActiveQuests());
        }
    }
}
