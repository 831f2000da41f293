using System.Linq;
using UnityEngine;
using VelsaVel.EasyInventory;
using Xunit;

namespace Tests
{
    public class BossTests
    {
        [Fact]
        public void TheFlorpGeneralFoughtInItsCampBitesAndDiesWithItsHelmetTheEndingAndItsAchievement()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            // the Slimers Blade and ten health potions, then east over the mine shaft and McLean's gate to the way's
            // end, through the door to the bosses' lands and east to the general's camp: it greets the player
            play.Type("` wait:0.2 text:add_slimers_blade_1 enter ` wait:0.2 text:add_health_potion_10 enter");
            play.Type("d:21 d+space:0.3 d:1.2 wait:1 d:4 d+space:0.3 d:1.5 wait:1 d:20.9 f wait:1.5 d:3 wait:1");
            // The route must end in the camp, or the dialogue keys below reach no one.
            Assert.InRange(Player.Position.x, -546, -542);
            var general = FlorpGeneralHealth.instance;

            // four lines, Fight!, three lines: the fight begins
            play.Type("e wait:1 e wait:1 e wait:1 e wait:1 enter wait:1 e wait:1 e wait:1 e wait:1");
            Assert.True(general.active);
            Assert.Contains("[bar] Boss Bar: 500/500", play.Log);

            // it comes and bites; swing at it, drinking a potion when hurt
            bool bitten = false;
            // At most 60 steps, so a lost fight ends the loop instead of running on.
            for (int i = 0; i < 60 && general.currentHealth > 0; i++)
            {
                // Read before each step, so a bite during the last step is not seen.
                bitten |= Player.Health < 100;
                // Each step turns toward it for 0.05 s and swings; at 75 health or less the tab
                // sequence drinks a potion first.
                play.Type((general.transform.position.x < Player.Position.x ? "a" : "d") + ":0.05 j wait:0.5" + (Player.Health <= 75 ? " tab point:Slot_0 u tab" : ""));
            }
            Assert.True(bitten);
            Assert.True(general.currentHealth <= 0);
            // Time for the helmet to drop and the ending to start.
            play.Type("wait:3");

            // its helmet, the achievement, and the first ending plays
            Assert.Contains(Object.FindObjectsOfType<GiveItemNew>(), item => item.itemId == (int)ItemNameID.FlorpGeneralHelmet);
            Assert.True(StatsAndAchievements.getInstance.killedGeneral);
            Assert.Contains("[ui] Achievement Title: Achievement unlocked!", play.Log);
            Assert.Contains("[bar] Boss Bar: 0/500", play.Log);
            Assert.True(VideoManager.isPlaying);
            Assert.Equal("1-ending", Object.FindObjectOfType<UnityEngine.Video.VideoPlayer>().clip.name);
            Assert.True(FlorpGeneral.IsDefeated);

            // dead, it spits out no more florp minions while the ending plays
            play.Type("wait:15");
            Assert.Empty(Object.FindObjectsOfType<FlorpHealth>());
        }

        [Fact]
        public void TheGeneralsDeathSavesTheGameAndALoadKeepsItDefeated()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            var general = FlorpGeneralHealth.instance;
            // Damage equal to its starting health kills it in one call.
            general.TakeDamage(general.startingHealth);
            // a second later its ending plays, the game saved first
            play.Run(1.5f);
            // Reset in memory, so only the load below can make it dead again.
            general.currentHealth = general.startingHealth;
            GameData.instance.Load();
            Assert.True(general.currentHealth <= 0);
            Assert.True(FlorpGeneral.IsDefeated);
        }

        [Fact]
        public void RokzerWokenByTheAngryRockzinsSpitsAndDiesWithItsCrystalAndItsAchievement()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            play.Type("` wait:0.2 text:add_slimers_blade_1 enter ` wait:0.2 text:add_health_potion_10 enter");
            // the Rockzin guard at 45 asks a toll; mocking it (Fight!) angers the Rockzins
            play.Type("d:4.5 d:3.6 " + string.Concat(Enumerable.Repeat("e wait:1 ", 13)) + "right enter e wait:1 e wait:1 e wait:1");
            Assert.Equal(State.Angry, Rockzin.playerState);

            // east to the way's end, down into the bosses' lands and west: within 20 of Rokzer it wakes
            play.Type("d:12.9 d+space:0.3 d:1.2 wait:1 d:4 d+space:0.3 d:1.5 wait:1 d:20.9 f wait:1.5 shift+a:7 wait:1.5");
            var rokzer = Rokzer.instance;
            Assert.True(rokzer.fightAllowed);
            Assert.Contains("[bar] Boss Bar: 400/400", play.Log);

            // it walks and spits; go at it and swing, drinking a potion when hurt
            bool hurt = false;
            for (int i = 0; i < 150 && rokzer.health > 0; i++)
            {
                hurt |= Player.Health < 100;
                float dx = rokzer.transform.position.x - Player.Position.x;
                // More than 2.5 away, it only walks for 0.15 s; closer, it nudges for 0.05 s to
                // face the boss and swings.
                play.Type((dx < 0 ? "a" : "d") + (System.Math.Abs(dx) > 2.5f ? ":0.15" : ":0.05 j wait:0.4") + (Player.Health <= 60 ? " tab point:Slot_0 u tab" : ""));
            }
            Assert.True(hurt);
            Assert.True(rokzer.health <= 0);
            play.Type("wait:2");

            // its blue crystal drops, and its achievement
            Assert.Contains(Object.FindObjectsOfType<GiveItemNew>(), item => item.itemId == (int)ItemNameID.BlueCrystal && item.transform.position.x > -665);
            Assert.True(StatsAndAchievements.getInstance.killedRockzinBoss);
            Assert.Contains("[ui] Achievement Title: Achievement unlocked!", play.Log);
        }

        [Fact]
        public void VeezofoozWokenByTakingItsCrystalsIsBroughtDownAndDiesChargingIntoTheRockBarrier()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            play.Type("` wait:0.2 text:add_slimers_blade_1 enter ` wait:0.2 text:add_health_potion_10 enter");
            // down into the bosses' lands, west over Rokzer asleep to the crystal cave, and take its three blue crystals:
            // the cave shuts and the boss drops from its roof
            play.Type("d:21 d+space:0.3 d:1.2 wait:1 d:4 d+space:0.3 d:1.5 wait:1 d:20.9 f wait:1.5 shift+a:9.8 space+a:0.3 a:0.5 a:3.45");
            // a:0.35 steps to the next crystal between takes; 7 s covers the boss's drop.
            play.Type("e wait:0.3 a:0.35 e wait:0.3 a:0.35 e wait:7");
            var helper = VeezofoozHelper.instance;
            var boss = Veezofooz.instance;
            Assert.True(helper.blocker.activeSelf && helper.rockBarrier.activeSelf && boss.active);
            Assert.Contains("[bar] Boss Bar: 400/400", play.Log);

            // it bites; swing at it, drinking a potion when hurt, until it is brought down
            bool hurt = false;
            // Ends on destroyWall, not on health: this boss dies at the barrier, not by the blade.
            for (int i = 0; i < 100 && !boss.destroyWall; i++)
            {
                hurt |= Player.Health < 100;
                float dx = boss.transform.position.x - Player.Position.x;
                play.Type((dx < 0 ? "a" : "d") + (System.Math.Abs(dx) > 2.5f ? ":0.15" : ":0.05 j wait:0.4") + (Player.Health <= 60 ? " tab point:Slot_0 u tab" : ""));
            }
            Assert.True(hurt);
            Assert.True(boss.destroyWall);

            // it charges west into the rock barrier, which breaks and kills it: its achievement, the cave opens
            for (int i = 0; i < 20 && !StatsAndAchievements.getInstance.killedVeeZofooz; i++) play.Type("wait:1");
            play.Type("wait:2.5");
            Assert.True(StatsAndAchievements.getInstance.killedVeeZofooz);
            Assert.Contains("[ui] Achievement Title: Achievement unlocked!", play.Log);
            // A destroyed Unity object compares equal to null, so the helper is gone.
            Assert.True(helper == null && boss.health < 0);
        }

        [Fact]
        public void TheQueenBeeWokenByHerHoneyTakenThriceDivesStingsAndDiesWithHerHoneyAndAchievement()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            // the Slimers Blade and ten health potions, then to the bosses' lands and west to the queen bee's hive
            play.Type("` wait:0.2 text:add_slimers_blade_1 enter ` wait:0.2 text:add_health_potion_10 enter");
            play.Type("d:21 d+space:0.3 d:1.2 wait:1 d:4 d+space:0.3 d:1.5 wait:1 d:20.9 f wait:1.5 shift+a:5 a:1");
            Assert.InRange(Player.Position.x, -616.2f, -614.6f);
            // true includes inactive objects: the queen stays inactive until woken. Single also
            // requires exactly one queen.
            var queen = Object.FindObjectsOfType<QueenBee>(true).Single();

            // the honey taken three times, the hive filling again between: each take lets out bees, cut down meanwhile;
            // the third brings the queen
            play.Type("e j wait:0.5 j wait:0.5 j wait:0.5 j wait:0.5 j wait:0.5 j wait:0.5 j wait:0.5 j wait:0.5");
            play.Type("e j wait:0.5 j wait:0.5 j wait:0.5 j wait:0.5 j wait:0.5 j wait:0.5 j wait:0.5 j wait:0.5 e wait:0.5");
            Assert.True(queen.gameObject.activeSelf);
            Assert.Contains("[bar] Boss Bar: 80/80", play.Log);

            // she hovers over the player, spitting bees and dropping hives: stand by the hive until stung
            for (int i = 0; i < 60 && Player.Health == 100; i++) play.Type("wait:0.5");
            Assert.True(Player.Health < 100);

            // she dives now and then: wait by the hive cutting her bees down, and when she is down go to her and swing,
            // drinking a potion when hurt
            for (int i = 0; i < 250 && queen.health > 0; i++)
            {
                // Less than 3 above the player means she is down, so aim at her; otherwise go back
                // to the hive at -615.4.
                float dx = (queen.transform.position.y - Player.Position.y < 3 ? queen.transform.position.x : -615.4f) - Player.Position.x;
                play.Type((dx < 0 ? "a" : "d") + (System.Math.Abs(dx) > 2.5f ? ":0.15" : ":0.05 j wait:0.4") + (Player.Health <= 75 ? " tab point:Slot_0 u tab" : ""));
            }
            Assert.True(queen.health <= 0);
            play.Type("wait:1");

            // her three hunks of honey, and the achievement
            Assert.Equal(3, Object.FindObjectsOfType<GiveItemNew>().Count(item => item.name == "Honey(Clone)"));
            Assert.True(StatsAndAchievements.AchievementUnlocked(InGameAchievementID.HiveQueen));
            Assert.Contains("[ui] Achievement Title: Achievement unlocked!", play.Log);
            Assert.False(queen.gameObject.activeSelf);
        }

        [Fact]
        public void BigBlueBroughtDownByEightBlackFeathersInItsNestLaysEggsAndDiesWithItsFeatherAndAchievement()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            // the Slimers Blade and ten health potions, then to the bosses' lands and west over Rokzer asleep to Big Blue's nest
            play.Type("` wait:0.2 text:add_slimers_blade_1 enter ` wait:0.2 text:add_health_potion_10 enter");
            play.Type("d:21 d+space:0.3 d:1.2 wait:1 d:4 d+space:0.3 d:1.5 wait:1 d:20.9 f wait:1.5 shift+a:9.8 space+a:0.3 a:0.5 a:10.1");
            Assert.InRange(Player.Position.x, -707, -703);
            var blue = Object.FindObjectsOfType<BigBlue>(true).Single();
            // Inactive until the feathers summon it.
            Assert.False(blue.gameObject.activeSelf);

            // eight black feathers dropped in the nest, and three seconds there: they go up in smoke and it comes down
            play.Type("` wait:0.2 text:add_black_feather_8 enter wait:2 tab point:Slot_1 g g g g g g g g tab wait:4");
            Assert.True(blue.gameObject.activeSelf);
            // No feather is left: all went up in smoke.
            Assert.DoesNotContain(Object.FindObjectsOfType<GiveItemNew>(), item => item.itemId == (int)ItemNameID.BlackFeather);
            Assert.Contains("[bar] Boss Bar: 300/300", play.Log);

            // it flies about low over the nest laying eggs: jump at it and swing, drinking a potion when hurt
            bool hurt = false;
            for (int i = 0; i < 120 && blue.health > 0; i++)
            {
                hurt |= Player.Health < 100;
                // space jumps before the swing, since it flies overhead.
                play.Type((blue.transform.position.x < Player.Position.x ? "a" : "d") + ":0.05 space j wait:0.5" + (Player.Health <= 60 ? " tab point:Slot_0 u tab" : ""));
            }
            Assert.True(hurt);
            Assert.True(blue.health <= 0);
            play.Type("wait:1");

            // its feather, and the achievement
            Assert.Contains(Object.FindObjectsOfType<GiveItemNew>(), item => item.itemId == (int)ItemNameID.BluesFeather);
            Assert.True(StatsAndAchievements.AchievementUnlocked(InGameAchievementID.BigBadBird));
            Assert.Contains("[ui] Achievement Title: Achievement unlocked!", play.Log);
        }

        [Fact]
        public void AMiniBeehiveLetsOutItsBeesInTheGamesFramesNotBetweenThem()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            var hive = (GameObject)Object.Instantiate(Resources.Load<GameObject>("Prefabs/Mini Beehive"), Player.Position + new Vector2(2, 2), Quaternion.identity);
            hive.GetComponent<MiniBeehive>().Initialize(hive.transform);
            int before = Object.FindObjectsOfType<Bee>().Length;
            // it falls to the ground and lets out its first bee, the rest 50 ms apart (awaited as the game's main thread does)
            for (int i = 0; i < 120 && Object.FindObjectsOfType<Bee>().Length == before; i++) play.Run(1 / 60f);
            int out1 = Object.FindObjectsOfType<Bee>().Length;
            Assert.True(out1 > before);
            // 400 ms of real time with no frames: the count must not change, which shows bees come
            // out only in frames.
            System.Threading.Thread.Sleep(400);
            Assert.Equal(out1, Object.FindObjectsOfType<Bee>().Length);
            for (int i = 0; i < 20 && hive != null; i++) { System.Threading.Thread.Sleep(60); play.Run(0.1f); }
            Assert.True(hive == null);
            // Between 3 and 5 more bees than before the hive.
            Assert.InRange(Object.FindObjectsOfType<Bee>().Length - before, 3, 5);
        }

        /// <summary>The typed keys of one step of a fight: towards the boss if it is more than a step away, then a swing
        /// (jumping at it if allowed and it is high above); a potion first when hurt.</summary>
        static string Swing(Vector2 boss, bool jump)
        {
            float dx = boss.x - Player.Position.x;
            // Walks for |dx|/6 s, capped at 0.5: dx 1.8 gives 0.3 s, dx 3 or more gives 0.5 s.
            // Within 1.2 it only turns, for 0.03 s. InvariantCulture keeps the decimal point a dot
            // on any machine.
            string key = (dx < 0 ? "a" : "d") + ":" + (Mathf.Abs(dx) > 1.2f ? Mathf.Min(0.5f, Mathf.Abs(dx) / 6) : 0.03f).ToString(System.Globalization.CultureInfo.InvariantCulture);
            // When the boss is more than 1.8 above the player, it jumps and then waits 1 s to land
            // before the next step.
            return (Player.Health <= 60 ? "tab point:Slot_0 u tab " : "") + key + (jump && boss.y - Player.Position.y > 1.8f ? " space:0.05 j wait:1" : " j wait:0.5");
        }

        /// <summary>Fights a boss while it lives, for at most the steps given: each step types what step gives or, the
        /// player dead, respawns from the dead menu, and the fight begins again. Gives whether the player was hurt and
        /// the last save before the step the boss died in.</summary>
        static (bool hurt, System.DateTime saved) Fight(Play play, int steps, System.Func<bool> alive, System.Func<string> step)
        {
            bool hurt = false;
            var saved = default(System.DateTime);
            for (int i = 0; i < steps && alive(); i++)
            {
                float health = Player.Health;
                // Read before each step, so after the loop it holds the last save before the step
                // the boss died in.
                saved = Saved(play);
                // A dead player gets the respawn keys instead of a step.
                play.Type(Player.Health <= 0 ? "wait:2.5 point:Resume_Or_Respawn click wait:2 point:" : step());
                // Compared with the health before this step, so a potion's rise does not count as
                // a hurt.
                hurt |= Player.Health < health;
            }
            return (hurt, saved);
        }

        /// <summary>
        /// The newest Data.secure under the data folder, in any account; with none present, Max
        /// throws.
        /// </summary>
        static System.DateTime Saved(Play play) => System.IO.Directory.GetFiles(play.Data, "Data.secure", System.IO.SearchOption.AllDirectories).Max(System.IO.File.GetLastWriteTimeUtc);

        [Fact]
        public void TheAncientJellyWokenInItsPoolShootsAndDiesBurstingIntoJelliesWithItsAchievementAndTheSave()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            // to the bosses' lands, then west past Rokzer asleep into the jelly's pool: it wakes
            play.Type("` wait:0.2 text:add_slimers_blade_1 enter ` wait:0.2 text:add_health_potion_10 enter");
            play.Type("d:21 d+space:0.3 d:1.2 wait:1 d:4 d+space:0.3 d:1.5 wait:1 d:20.9 f wait:1.5 shift+a:9.8 space+a:0.3 a:0.5 a:14.5 wait:2.5");
            var jelly = AncientJelly.instance;
            Assert.True(jelly.gameObject.activeSelf);
            Assert.Contains("[bar] Boss Bar: 300/300", play.Log);

            // it swims about shooting ink and minions; swing at it, jumping when it swims high
            var (hurt, saved) = Fight(play, 250, () => jelly.health > 0, () => Swing(jelly.transform.position, true));
            Assert.True(hurt);
            Assert.True(jelly.health <= 0);
            play.Type("wait:2");

            // it bursts into blue jellies and is gone, the achievement, and the game saves
            Assert.True(jelly == null);
            // Eight or more jellies from the burst.
            Assert.True(Object.FindObjectsOfType<GiveItemNew>().Count(item => item.itemId == (int)ItemNameID.BlueJelly) >= 8);
            Assert.True(StatsAndAchievements.getInstance.defeatedJellyBoss);
            Assert.Contains("[ui] Achievement Title: Achievement unlocked!", play.Log);
            // Later than the last save before the killing step, so the death itself saved.
            Assert.True(Saved(play) > saved);
        }

        [Fact]
        public void TheInfestedMonsterGrownFromAShroomInItsGroveBitesAndDiesWithItsDropItsAchievementAndTheSave()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            // to the bosses' lands, then west past Rokzer and through the jelly's pool (which wakes) into the grove
            play.Type("` wait:0.2 text:add_slimers_blade_1 enter ` wait:0.2 text:add_health_potion_10 enter ` wait:0.2 text:add_mythical_shroom_1 enter");
            play.Type("d:21 d+space:0.3 d:1.2 wait:1 d:4 d+space:0.3 d:1.5 wait:1 d:20.9 f wait:1.5 shift+a:9.8 space+a:0.3 a:0.5 a:14.5 shift+a:12");
            var monster = InfestedMonster.Instance;
            Assert.False(monster.gameObject.activeSelf);

            // the shroom dropped in the grove: two seconds on, the monster grows from it
            play.Type("tab point:Slot_1 g tab wait:7");
            Assert.True(monster.gameObject.activeSelf);
            Assert.Contains("[bar] Boss Bar: 400/400", play.Log);

            // it runs at the player, bites, spits; swing at it only when it is within reach and not in the air over the player
            var (bitten, saved) = Fight(play, 400, () => monster.health > 0, () =>
            {
                float dx = monster.transform.position.x - Player.Position.x;
                // Away means more than 2 to the side, or more than 3 above the player.
                bool away = Mathf.Abs(dx) > 2 || monster.transform.position.y - Player.Position.y > 3;
                // dx/6 clamped to 0.05–0.3 s: any dx over 2 gives 0.3 s, while dx 0.6 with the
                // monster high gives 0.1 s.
                return away ? (dx < 0 ? "a:" : "d:") + Mathf.Clamp(Mathf.Abs(dx) / 6, 0.05f, 0.3f).ToString(System.Globalization.CultureInfo.InvariantCulture) : Swing(monster.transform.position, false);
            });
            Assert.True(bitten);
            Assert.True(monster.health <= 0);
            play.Type("wait:2");

            // its shroomy membrane, the achievement, and the game saves
            Assert.Contains(Object.FindObjectsOfType<GiveItemNew>(), item => item.itemId == (int)ItemNameID.ShroomyMembrane);
            Assert.True(StatsAndAchievements.getInstance.killedShroomBoss);
            Assert.Contains("[ui] Achievement Title: Achievement unlocked!", play.Log);
            Assert.True(Saved(play) > saved);

            // west to its nest, which the Slimers Blade breaks: flies come out
            var nest = Object.FindObjectOfType<InfestedNest>();
            while (Player.Position.x > nest.transform.position.x + 2) play.Type((Player.Health <= 60 ? "tab point:Slot_0 u tab " : "") + "shift+a:0.2");
            play.Type("j wait:0.3");
            Assert.True(nest.GetCurrentHealth() <= 0);
            // At least two flies within 6 of the nest.
            Assert.True(Object.FindObjectsOfType<InfestedMinion>().Count(fly => Vector2.Distance(fly.transform.position, nest.transform.position) < 6) >= 2);
        }
    }
}
