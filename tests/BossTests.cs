using System.Linq;
using UnityEngine;
using VelsaVel.EasyInventory;
using Xunit;
using Xunit.Abstractions;

namespace Tests
{
    public class BossTests
    {
        readonly ITestOutputHelper output;
        public BossTests(ITestOutputHelper output) => this.output = output;

        [Fact]
        public void Debug()
        {
            using var play = new Play("Game");
            play.Run(1.5f);
            play.Type("` wait:0.2 text:add_slimers_blade_1 enter ` wait:0.2 text:add_health_potion_5 enter");
            output.WriteLine("weapon " + PlayerInventory.IsEquipedWeapon(ItemNameID.SlimersBlade));
            Player.GameObject.transform.position = new Vector3(267, -0.1f, 0);
            play.Type("wait:0.5 f wait:1.5");
            output.WriteLine("at " + Player.Position + " " + Player.Health);
            for (int k = 0; k < 12; k++) { play.Type("a:0.25"); output.WriteLine("at " + Player.Position + " " + Player.Health); }
            play.Type("wait:1");
            output.WriteLine("at " + Player.Position);
            for (int k = 0; k < 20; k++) { play.Type(k % 4 == 0 ? "e" : "wait:0.25"); output.WriteLine("h " + k + " " + Player.Health + " " + Player.Position);
                if (Player.Health < 100) { foreach (var mb in Object.FindObjectsOfType<MonoBehaviour>().Where(m => (m is Creature || m is BaseController || m is BaseCreature || m is SpikeBall) && Vector2.Distance(m.transform.position, Player.Position) < 30)) output.WriteLine("near " + mb.name + " " + mb.GetType().Name + " " + mb.transform.position); break; } }
            for (int k = 0; k < 40; k++) { play.Type(k == 0 ? "enter" : k % 4 == 0 ? "e" : "wait:0.25"); if (Player.Health < 100) { output.WriteLine("hurt " + k + " " + Player.Health);
                foreach (var mb in Object.FindObjectsOfType<MonoBehaviour>().Where(m => (m is Creature || m is BaseController || m is BaseCreature || m is SpikeBall) && Vector2.Distance(m.transform.position, Player.Position) < 30)) output.WriteLine("near " + mb.name + " " + mb.GetType().Name + " " + mb.transform.position);
                break; } }
            foreach (var mb in Object.FindObjectsOfType<MonoBehaviour>().Where(m => (m is Creature || m is BaseController || m is BaseCreature || m is SpikeBall) && Vector2.Distance(m.transform.position, Player.Position) < 30)) output.WriteLine("near " + mb.name + " " + mb.GetType().Name + " " + mb.transform.position);
            var general = FlorpGeneralHealth.instance;
            var c = FlorpGeneralController.instance;
            for (int i = 0; i < 30; i++)
            {
                play.Type((general.transform.position.x < Player.Position.x ? "a" : "d") + ":0.05 j wait:0.5" + (Player.Health <= 75 ? " tab point:Slot_0 u tab" : ""));
                output.WriteLine($"p {Player.Position} hp {Player.Health} g {general.transform.position} {general.currentHealth} en {c.enabled} al {c.Allowed} dir {c.direction} v {general.GetComponent<Rigidbody2D>().velocity} spit {typeof(FlorpGeneralController).GetField("spiting", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(c)} anim {general.GetComponent<Animator>().GetBool("Spiting")} {general.GetComponent<Animator>().GetBool("Biting")} pa {PlayerAttack.IsAttacking} allowed {Player.getInstance.allowed} ts {Time.timeScale} clips {general.GetComponents<Start.AttackClip>().Length} act {general.gameObject.activeInHierarchy} aen {general.GetComponent<Animator>().enabled} {general.GetComponent<Animator>().isActiveAndEnabled} {general.GetComponent<Animator>().speed}");
            }
            foreach (var l in play.Log.Where(l => !l.StartsWith("[look]") && !l.StartsWith("[ui] Dialogue Text")).SkipWhile(l => !l.Contains("Boss Bar: 23/")).Take(60)) output.WriteLine(l);
        }
    }
}
