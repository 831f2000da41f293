/*
 * Builds the passcode puzzles along the way, each placed by its world x and wired to its script
 * through plain fields, Set or reflection. The box's window holds three number buttons and an
 * Enter button that call into the box, which drives its own gate and lights. McLean's menu holds
 * three number buttons and a Check button, and the cave trigger's script switches between a
 * blocking closed collider and an open sprite.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Start.Wiring;

namespace Start
{
    public static partial class Scenes
    {
        /// <summary>The passcode puzzles: the passcode cowboy at x 134, who sells hints to his three numbers; the passcode
        /// box at x 140 with its window and its gate; and McLean's cave at x 146, whose menu opens its gate at x 149
        /// (closed, it stands in the way).</summary>
        static partial void Passcodes()
        {
            // the cowboy first: the box reads his numbers as it wakes
            var cowboy = Make("Passcode Cowboy", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(PasscodeCowboy));
            cowboy.transform.position = new Vector3(134, 0, 0);
            Fill(cowboy);
            Person(cowboy, true);

            var canvas = GameObject.Find("Interface").transform;
            var box = Make("Passcode Box", null, typeof(BoxCollider2D), typeof(AudioSource), typeof(PassCodeBox)).GetComponent<PassCodeBox>();
            box.transform.position = new Vector3(140, 0, 0);
            box.GetComponent<BoxCollider2D>().isTrigger = true;
            box.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
            // The box's window is made under the Interface canvas, not under the box, so it sits
            // on the screen rather than in the world.
            box.boxGUI = Make("Passcode Box Window", canvas, typeof(HorizontalLayoutGroup));
            for (int slot = 1; slot <= 3; slot++)
            {
                // A copy of slot for the lambda: a for loop shares one variable across iterations,
                // so capturing slot itself would have all three buttons call ChangeNumber(4) once
                // the loop ends; the copy gives them 1, 2 and 3.
                int number = slot;
                var button = Add<Button>("Box Number " + slot, box.boxGUI.transform);
                button.gameObject.AddComponent<Image>();
                button.onClick.AddListener(() => box.ChangeNumber(number));
                // Reflection finds the public fields slot1AmountText to slot3AmountText by the
                // built name; a renamed field makes GetField return null and SetValue throw.
                typeof(PassCodeBox).GetField("slot" + slot + "AmountText").SetValue(box, Add<Text>("Box Number " + slot + " Text", button.transform));
            }
            Button("Box Check", box.boxGUI.transform, box.CheckCode, "Enter");
            box.gate = Make("Passcode Box Gate", null, typeof(SpriteRenderer), typeof(Animator)).GetComponent<Animator>();
            box.gate.transform.position = new Vector3(142, 0, 0);
            box.greenLight = new[] { Make("Green Light", box.transform, typeof(SpriteRenderer)) };
            box.redLight = new[] { Make("Red Light", box.transform, typeof(SpriteRenderer)) };
            Fill(box.gameObject);

            var menu = Make("Mcleans Cave Passcode Menu", canvas, typeof(HorizontalLayoutGroup), typeof(McleansCavePasscodeMenu)).GetComponent<McleansCavePasscodeMenu>();
            var numbers = new Button[3];
            var texts = new TextMeshProUGUI[3];
            for (int i = 0; i < 3; i++)
            {
                // Copied for the same reason as number above, so IncreaseNumberButton gets 0, 1
                // and 2.
                int index = i;
                numbers[i] = Button("Passcode Number " + (i + 1), menu.transform, () => menu.IncreaseNumberButton(index), "7");
                texts[i] = numbers[i].GetComponentInChildren<TextMeshProUGUI>();
            }
            Set(menu, "numberButtons", numbers);
            Set(menu, "numberTexts", texts);
            Set(menu, "checkPasscodeButton", Button("Passcode Check", menu.transform, menu.CheckPasscodeButton, "Check"));
            Fill(menu.gameObject);

            var cave = Make("Mcleans Cave Passcode", null, typeof(BoxCollider2D), typeof(McleansCavePasscodeObject));
            cave.transform.position = new Vector3(146, 0, 0);
            cave.GetComponent<BoxCollider2D>().isTrigger = true;
            cave.GetComponent<BoxCollider2D>().size = new Vector2(2, 2);
            var gate = Make("Mcleans Cave Gate", null, typeof(Animator));
            gate.transform.position = new Vector3(149, 0, 0);
            // A solid collider, not a trigger, on the Locations layer, so while the script keeps
            // it active it stands in the way at x 149; the open state is only a sprite.
            var closed = Add<BoxCollider2D>("Gate Closed", gate.transform);
            closed.gameObject.layer = LayerMask.NameToLayer("Locations");
            closed.size = new Vector2(1, 4);
            var script = cave.GetComponent<McleansCavePasscodeObject>();
            Set(script, "gateAnimator", gate.GetComponent<Animator>());
            Set(script, "activeWhenClosed", closed.gameObject);
            Set(script, "activeWhenOpen", Make("Gate Open", gate.transform, typeof(SpriteRenderer)));
            Fill(cave);
        }
    }
}
