/*
 * Tests of talking, quests, audio tags and passcodes in the Game scene each run in their own Play
 * session. Dialogue is driven by Type scripts of E presses, arrow and Enter choices and waits.
 * Results are read from the "[ui] Label: text" lines in play.Log and from quest, inventory, money
 * and gate state. PutPlayerAt moves the player beside a character, Last picks the newest line for
 * one label, and CowboysNumbers reads the cowboy's private digits so the right code can be
 * entered.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using VelsaVel.EasyAudio;
using Xunit;

namespace Tests
{
    public class TalkTests
    {
        /// <summary>
        /// Places the player on the ground line at y -0.1 and runs 0.2 seconds so the scene has
        /// processed the new position before the next input.
        /// </summary>
        static void PutPlayerAt(Play play, float x)
        {
            Player.GameObject.transform.position = new Vector3(x, -0.1f, 0);
            play.Run(0.2f);
        }

        /// <summary>
        /// Enumerable.Last throws if no line has that label yet, so a label that never appeared
        /// fails the test here.
        /// </summary>
        static string Last(Play play, string text) => play.Log.Last(l => l.StartsWith("[ui] " + text + ": "));

        [Fact]
        public void TheVillagersNoEndsTheTalkAndHisYesGivesTheQuestThatHisTwigsComplete()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            PutPlayerAt(play, 127);
            // The "right enter" step picks the other answer, which gives the refusal line checked
            // next.
            play.Type("e wait:1 e wait:1.5 right enter wait:1.5");
            Assert.Contains("[ui] Dialogue Text: Oh well, maybe another time.", play.Log);
            play.Type("e wait:0.5");
            Assert.False(DialogueDisplay.IsBarActive);
            Assert.Empty(QuestsManager.GetActiveQuests());

            // he asks again, and Yes starts his quest
            play.Type("e wait:1 e wait:1.5 enter wait:1.5 e wait:0.5 e wait:1.5 e wait:0.5");
            Assert.Contains("[ui] Dialogue Text: Have you found three twigs yet?", play.Log);
            Assert.Equal("Get some twigs.", QuestsManager.GetActiveQuests().Single().GetDescription());

            PlayerInventory.Add(234, 3);
            play.Type("e wait:2");
            Assert.Contains("[ui] Dialogue Text: Three twigs! Here, have this hamburger.", play.Log);
            Assert.Equal(0, PlayerInventory.ContainsCount(234));
            Assert.Equal(1, PlayerInventory.ContainsCount(29));
            Assert.Empty(QuestsManager.GetActiveQuests());
        }

        [Fact]
        public void TheQuestBarFollowsTheFocusedQuestAndRSwitchesToTheOther()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            Assert.Null(GameObject.Find("Quest Display Bar"));
            MentalCowboy.Instance.D = 12;
            MentalCowboy.Instance.ActiveQuestIndex = 1;
            play.Run(0.5f);
            Assert.Equal("[ui] Quest Details: Get some spider hairs.", Last(play, "Quest Details"));
            Assert.Equal("[ui] Quest Value: 0/7", Last(play, "Quest Value"));
            PlayerInventory.Add(295, 3);
            play.Run(0.5f);
            Assert.Equal("[ui] Quest Value: 3/7", Last(play, "Quest Value"));

            // a second quest taken is focused; R goes back to the first
            PutPlayerAt(play, 127);
            play.Type("e wait:1 e wait:1.5 enter wait:1.5 e wait:0.5");
            Assert.Equal("[ui] Quest Details: Get some twigs.", Last(play, "Quest Details"));
            Assert.Equal("[ui] Quest Value: 0/3", Last(play, "Quest Value"));
            play.Type("r wait:0.5");
            Assert.Equal("[ui] Quest Details: Get some spider hairs.", Last(play, "Quest Details"));
            Assert.Equal("[ui] Quest Value: 3/7", Last(play, "Quest Value"));
            // and the quest menu's row of a quest focuses it
            play.Type("q wait:0.5 point:Quest_2 click wait:0.5");
            Assert.Equal("[ui] Quest Details: Get some twigs.", Last(play, "Quest Details"));
        }

        [Fact]
        public void TheHobosNoLeavesHimAndHiredHeForagesAndComesHomeWithAFind()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            Dialogue.ChangeMoney(10);
            PutPlayerAt(play, 49);
            play.Type("e wait:1 e wait:1 e wait:1.5 e wait:1.5 right enter wait:1.5 e wait:2");
            Assert.Contains("[ui] Dialogue Text: Aw... Well, I'll be here if you change your mind.", play.Log);

            play.Type("e wait:0.5 e wait:1 e wait:1 e wait:1.5 e wait:1.5 enter wait:1.5 e wait:1.5 e wait:1.5 enter wait:1.5 e wait:1.5 e wait:0.5");
            Assert.Equal(0, Dialogue.Cash);
            Assert.True(Hobo.Instance.Busy);
            // Polls in two-second steps, at most 60 of them, giving the foraging trip up to 120
            // seconds of play.
            for (int i = 0; i < 60 && Hobo.Instance.Busy; i++) play.Run(2);
            // The range 46 to 54 brackets his start at x 49, which shows he came home.
            Assert.InRange(Hobo.Instance.transform.position.x, 46, 54);
            PutPlayerAt(play, Hobo.Instance.transform.position.x);
            play.Type("e wait:2.5");
            Assert.Matches("found|discovered|got", play.Log.Last(l => l.StartsWith("[ui] Dialogue Text: I ")));
        }

        [Fact]
        public void AClipStartedAsAnotherWithItsTagEndsIsStillPlaying()
        {
            using var play = new Play("Game");
            play.Run(0.5f);
            // The first one-second clip starts at 0.5 s and ends at 1.5 s, while the second starts
            // at 1.4 s and ends at 2.4 s. Checking at 1.7 s shows the tag still counts the second
            // clip after the first ends. Checking at 2.7 s shows it lets go once both are done.
            EasyAudioCore.PlayClip(AudioClip.Silent("first", 1), tag: "voice");
            play.Run(0.9f);
            EasyAudioCore.PlayClip(AudioClip.Silent("second", 1), tag: "voice");
            play.Run(0.3f);
            Assert.True(EasyAudioCore.IsPlaying("voice"));
            play.Run(1);
            Assert.False(EasyAudioCore.IsPlaying("voice"));
        }

        /// <summary>
        /// Reads the private randomNumbers field through reflection; the array returned is the
        /// cowboy's own object, so writing to it changes the code he expects.
        /// </summary>
        static int[] CowboysNumbers() => (int[])typeof(PasscodeCowboy).GetField("randomNumbers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PasscodeCowboy.Instance);

        [Fact]
        public void AWrongPasscodeKeepsMcleansCaveShutAndTheCowboysNumbersOpenIt()
        {
            int gateSounds = 0;
            System.Action<AudioSource> heard = source => { if (source.clip != null && source.clip.name == "gateOpenAudioClip") gateSounds++; };
            // Subscribing before the session starts counts any gate sound during scene load too,
            // so the final total of one covers the whole test.
            UnityStandIn.Heard.Played += heard;
            using var play = new Play("Game");
            play.Run(1.5f);
            var numbers = CowboysNumbers();
            if (numbers.SequenceEqual(new[] { 7, 7, 7 })) numbers[1] = 1;   // so that the menu's first code is wrong
            var gate = GameObject.Find("Mcleans Cave Gate").GetComponent<Animator>();
            PutPlayerAt(play, 145);
            // E opens the menu, a second E tries its code (7 7 7)
            play.Type("e wait:0.5 e wait:1.5");
            Assert.True(McleansCavePasscodeMenu.IsActive);
            // Escape closes the menu and d:1 walks right; a position between 147 and 148.5 shows
            // the shut gate stopped him, unlike the later walk that passes 150.
            play.Type("escape d:1");
            Assert.InRange(Player.Position.x, 147, 148.5f);
            Assert.False(gate.GetBool("open"));
            // enabled again with the gate shut, as when its place is loaded again, it stays silent
            var passcode = GameObject.Find("Mcleans Cave Passcode");
            passcode.SetActive(false);
            passcode.SetActive(true);
            Assert.Equal(0, gateSounds);

            play.Type("a:0.3 e wait:0.5");
            for (int i = 0; i < 3; i++)
                for (int n = 7; n != numbers[i]; n = n % 9 + 1) play.Type("point:Passcode_Number_" + (i + 1) + " click");
            play.Type("point:Passcode_Check click wait:1.5 d:1");
            Assert.True(gate.GetBool("open"));
            Assert.NotNull(GameObject.Find("Gate Open"));
            Assert.True(Player.Position.x > 150);
            Assert.True(StatsAndAchievements.AchievementUnlocked(InGameAchievementID.Passcode));
            Assert.Equal(1, gateSounds);
            UnityStandIn.Heard.Played -= heard;
        }

        [Fact]
        public void ThePasscodeBoxOpensItsGateOnlyForTheCowboysNumbers()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            var numbers = CowboysNumbers();
            var box = PassCodeBox.instance;
            PutPlayerAt(play, 140);
            // Checking before entering any digits submits a wrong code, so the gate stays shut and
            // the first red light comes on.
            play.Type("e wait:0.2 point:Box_Check click");
            Assert.False(box.gate.GetBool("open"));
            Assert.True(box.redLight[0].activeSelf);

            for (int i = 0; i < 3; i++)
                for (int n = 0; n != numbers[i]; n++) play.Type("point:Box_Number_" + (i + 1) + " click");
            play.Type("point:Box_Check click");
            Assert.True(box.gate.GetBool("open"));
            Assert.True(box.greenLight[0].activeSelf);
            Assert.True(StatsAndAchievements.getInstance.foundPassCode);
        }
    }
}
