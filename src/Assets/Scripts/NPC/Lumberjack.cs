/*
 * Drives the Lumberjack character through a long, linear conversation and quest chain, and runs
 * the building work that follows the finished quests. OnInteract switches on the inherited D
 * value; most of its cases pass a number to ChangeDialogue or EnableBar that matches another case,
 * so each interaction moves the conversation one step. When a step sets currentTarget, FixedUpdate
 * walks the character there and switches on a construction object. RandomChecks then counts per
 * frame until the building completes. After the final line, StartEndingVideo sets D to 83, which
 * starts the timer that runs the one-time island ending in RandomChecks.
 */
using System;
using UnityEngine;
using UnityEngine.Video;

public class Lumberjack : QuestDialogue
{
    // Singleton
    public static Lumberjack Instance { get; private set; }
    #region PUBLIC PROPERTY

    /// <summary>
    /// Assigning the value also pushes it, as 0 or 1 through ToInt, into the active quest, but only
    /// when ActiveQuestIndex is 1 and a quest object exists. Assigning true also focuses that
    /// quest, even if the flag was already true.
    /// </summary>
    public bool MonsterKilled {
        get { return monsterKilled; }
        set {
            monsterKilled = value;
            if (ActiveQuestIndex == 1 && ActiveQuest != null) ActiveQuest.SetValue(monsterKilled.ToInt());
            if (value) FocusActiveQuest();
        }
    }
    /// <summary>
    /// True for 0 and for 26, 39, 43, 49, 60, 68, 73 and 77, the OnInteract cases that stay silent
    /// until walking is false. While a quest is open, the character can keep heading for
    /// currentTarget and the talk waits for arrival.
    /// </summary>
    public bool IsWalkingAllowed { get { return D.EqualsAny(0, 26, 39, 43, 49, 60, 68, 73, 77); } }
    #endregion

    [Space(10)]
    [Header("Controller")]
    public bool facingRight = true;
    public float walkSpeed = 5; //meters per second

    /// <summary>
    /// Backing field for MonsterKilled; read and written only through that property so the quest
    /// update in its setter is not skipped.
    /// </summary>
    bool monsterKilled = false;

    //Quest
    public static bool AreAllQuestsComplete
    {
        // With no Instance, the getter reads false and the setter does nothing. RandomChecks
        // relies on the setter to stop its ending block from running again.
        get { return Instance != null && Instance.doneAllQuests; }
        set { if (Instance != null) Instance.doneAllQuests = value; }
    }

    /// <summary>
    /// Grows only while D or d equals 60; case 60 needs it to reach 60 before the talk moves on.
    /// Tick adds one per one-second invoke while the object is inactive, and RandomChecks adds
    /// CMath.updateTime per frame while it runs.
    /// </summary>
    public float cooldownTimer;

    //Dialogue
    public DContent talk1D1 = new DContent("Hello there, you must be Tree?", Speaker.Lumberjack);
    /// <summary>
    /// The DContent fields are grouped by prefix (talk, accept, deny, midquest, complete), and the
    /// number after the prefix matches the quest step in OnInteract that shows them. Each line
    /// carries the Speaker who says it.
    /// </summary>
    public DContent talk1D2 = new DContent("How did you know?", Speaker.Tree);
    public DContent talk1D3 = new DContent("Well, word’s been getting around...", Speaker.Lumberjack);
    public DContent talk1D4 = new DContent("Yeah, but you haven’t..", Speaker.Tree);
    public DContent talk1D5 = new DContent("True, but don’t judge - I’m here for a reason.", Speaker.Lumberjack);
    public DContent talk1D6 = new DContent("I’m building a safe and secure village to keep us Formongers away from the Florps.", Speaker.Lumberjack);
    public DContent talk1D7 = new DContent("But, I’ve run into some issues...", Speaker.Lumberjack);
    public DContent talk1D8 = new DContent("Issues? Personal, or...", Speaker.Tree);
    public DContent talk1D9 = new DContent("Uh, NO. Basically I ran out of materials so I can’t keep building.", Speaker.Lumberjack);
    public DContent talk1D10 = new DContent("Can’t you just get more?", Speaker.Tree);
    public DContent talk1D11 = new DContent("I could but every time I make progress, this mutated monster attacks my camp and leaves it in ruins.", Speaker.Lumberjack);
    public DContent talk1D12 = new DContent("Can you help me get rid of him?", Speaker.Lumberjack);
    public DContent talk1D13 = new DContent("Help?", Speaker.Tree);
    public DContent deny1D1 = new DContent("Sorry, I’m too selfish to help you.", Speaker.Tree);
    public DContent deny1D2 = new DContent("Well! At least you’re honest...", Speaker.Lumberjack);
    public DContent accept1D1 = new DContent("Sure thing, what do I need to do?", Speaker.Tree);
    public DContent accept1D2 = new DContent("Well here. Take this Mystical Shroom, you can use it to summon the Monster.", Speaker.Lumberjack);
    public DContent accept1D3 = new DContent("Uh... I’m no wizard and I didn’t see you handing me any instructions...", Speaker.Tree);
    public DContent accept1D4 = new DContent("Fair enough, but I’m not even sure how to use the shroom myself.", Speaker.Lumberjack);
    public DContent accept1D5 = new DContent("The old man who gave it to me just said; 'Drop it in a dark place and wait.'", Speaker.Lumberjack);
    public DContent accept1D6 = new DContent("I tried dropping it in my shadow and waiting for 72 hours, but nothing...", Speaker.Lumberjack);
    public DContent accept1D7 = new DContent("You sound like a very mentally disturbed person.", Speaker.Tree);
    public DContent accept1D8 = new DContent("Maybe you can figure it out?", Speaker.Lumberjack);
    public DContent accept1D9 = new DContent("Come talk to me again once you’ve killed the creature.", Speaker.Lumberjack);
    public DContent accept1D10 = new DContent("Remember, he’s somewhere on the island so don’t stray too far.", Speaker.Lumberjack);
    public DContent accept1D11 = new DContent("I won’t, don’t worry.", Speaker.Tree);
    public DContent midquest1D1 = new DContent("Stop starting at me! Go kill that monster!", Speaker.Lumberjack);
    public DContent complete1D1 = new DContent("I killed that bad boy, he won’t be bothering you again.", Speaker.Tree);
    public DContent complete1D2 = new DContent("Awesome! Well you’ve come this far, can you keep helping me?", Speaker.Lumberjack);
    public DContent complete1D3 = new DContent("Hmm. What’s in it for me?", Speaker.Tree);
    public DContent complete1D4 = new DContent("I’ll let you be mayor!", Speaker.Lumberjack);
    public DContent complete1D5 = new DContent("Accept this quest?", Speaker.Tree);
    public DContent deny2D1 = new DContent("Sorry, I’ve got to go work on my... My personality.", Speaker.Tree);
    public DContent deny2D2 = new DContent("Ok, well come back when you’re willing to be a hero!", Speaker.Lumberjack);
    public DContent accept2D1 = new DContent("Sounds splendid, I’m in!", Speaker.Tree);
    public DContent accept2D2 = new DContent("Awesome! The first thing I’ll need is some Rex Hide.", Speaker.Lumberjack);
    public DContent accept2D3 = new DContent("You can get that easily from here on the island!", Speaker.Lumberjack);
    public DContent accept2D4 = new DContent("Sounds easy enough, I’ll be right back!", Speaker.Tree);
    public DContent midquest2D1 = new DContent("Quit sitting around - go kill some of those Rex.", Speaker.Lumberjack);
    public DContent complete2D1 = new DContent("Here you go!", Speaker.Tree);
    public DContent complete2D2 = new DContent("Awesome! Next I’ll need some cloth.", Speaker.Lumberjack);
    public DContent complete2D3 = new DContent("On it.", Speaker.Tree);
    public DContent midquest3D1 = new DContent("Where’s the cloth? If some little kid can make it, I’m pretty sure you can too.", Speaker.Lumberjack);
    public DContent midquest3D2 = new DContent("Wait, why do you think that?", Speaker.Tree);
    public DContent midquest3D3 = new DContent("You’re an adult with a job, that’s why. Book it. ", Speaker.Lumberjack);
    public DContent complete3D1 = new DContent("Here’s the cloth you asked for.", Speaker.Tree);
    public DContent complete3D2 = new DContent("No, I didn’t ask, I told. Next I’ll need some logs.", Speaker.Lumberjack);
    public DContent complete3D3 = new DContent("Alright alright, I’ll be back soon.", Speaker.Tree);
    public DContent midquest4D1 = new DContent("Ok so, if you’re not back soon, I will use you as one of the logs.", Speaker.Lumberjack);
    public DContent midquest4D2 = new DContent("Wow, you got grumpy.", Speaker.Tree);
    public DContent midquest4D3 = new DContent("Well then please hurry up, I’m not very patient. ", Speaker.Lumberjack);
    public DContent complete4D1 = new DContent("Here are the logs.", Speaker.Tree);
    public DContent complete4D2 = new DContent("Good thing! I saw you walking up and thought 'If he doesn't have those logs, I’m going to use HIM as a log.'", Speaker.Lumberjack);
    public DContent complete4D3 = new DContent("Really? Well I guess your village would be alive.", Speaker.Tree);
    public DContent complete4D4 = new DContent("I’d have to kill you first before I could use you.", Speaker.Lumberjack);
    public DContent complete4D5 = new DContent("I don’t like the way you’re treating me.", Speaker.Tree);
    public DContent complete4D6 = new DContent("Yeah? Well whatcha gonna do about it huh?", Speaker.Lumberjack);
    public DContent complete4D7 = new DContent("Tell you what, I’m going to leave.", Speaker.Tree);
    public DContent complete4D8 = new DContent("No! No, please!", Speaker.Lumberjack);
    public DContent complete4D9 = new DContent("I’ll come back in 5 minutes, if you’re cooled off, then I’ll resume work.", Speaker.Tree);
    public DContent complete4D10 = new DContent("Ok, thanks for giving me a second chance!", Speaker.Lumberjack);
    public DContent talk2D1 = new DContent("Hello sir, would you like a cool drink?", Speaker.Lumberjack);
    public DContent talk2D2 = new DContent("Want a drink?", Speaker.Tree);
    public DContent noDrink = new DContent("Sorry, that’s not going to happen.", Speaker.Tree);
    public DContent yesDrink = new DContent("Sure, I like the new you!", Speaker.Tree);
    public DContent talk3D1 = new DContent("Are you ready to resume work sir?", Speaker.Lumberjack);
    public DContent talk3D2 = new DContent("Yes I am as long as you keep calling me sir.", Speaker.Tree);
    public DContent talk3D3 = new DContent("Okay sir, next I’ll humbly need some twigs.", Speaker.Lumberjack);
    public DContent talk3D4 = new DContent("Alright, I’ll be right back.", Speaker.Tree);
    public DContent midquest5D1 = new DContent("If you can’t find the twigs maybe try looking around the Waterfall?", Speaker.Lumberjack);
    public DContent complete5D1 = new DContent("Here are the twigs.", Speaker.Tree);
    public DContent complete5D2 = new DContent("Perfect, thank you sir!", Speaker.Lumberjack);
    public DContent complete5D3 = new DContent("Next I’ll need some clay bricks.", Speaker.Lumberjack);
    public DContent complete5D4 = new DContent("Alright, on it.", Speaker.Tree);
    public DContent midquest6D1 = new DContent("Try looking in the jungle. Clay is very abundant there.", Speaker.Lumberjack);
    public DContent complete6D1 = new DContent("Here’s the clay, what’s next?", Speaker.Tree);
    public DContent complete6D2 = new DContent("The last thing I need is some Spicket Glue to hold everything together.", Speaker.Lumberjack);
    public DContent complete6D3 = new DContent("Alright, I’ll be right back!", Speaker.Tree);
    public DContent midquest7D1 = new DContent("I heard someone is making Spicket Glue in the Farming Village.", Speaker.Lumberjack);
    public DContent complete7D1 = new DContent("Here’s the glue.", Speaker.Tree);
    public DContent complete7D2 = new DContent("Okay, sweet. I'll finish up here in no time!", Speaker.Lumberjack);
    public DContent working = new DContent("Please don't watch me work! It's akward...", Speaker.Lumberjack);
    public DContent coolingDown = new DContent("I'll be good in a few, this happens every now and then - I just need to cool down...", Speaker.Lumberjack);
    public DContent doneEverything = new DContent("Awesome, we’re ready to bring everyone here!", Speaker.Lumberjack);

    public DContent noNeedD1 = new DContent("Hey, what's up?", Speaker.Tree);
    public DContent noNeedD2 = new DContent("Nothing, anymore...", Speaker.Lumberjack);
    public DContent noNeedD3 = new DContent("Alright, I’ll see you around.", Speaker.Tree);

    // Privates
    Animator anim;
    Rigidbody2D rigidbody2d;
    AudioSource jumpAudio, walkAudio;
    bool walking;
    bool doneAllQuests;
    /// <summary>
    /// Position in the four-step exchange OnInteract uses once the final boss is beaten. It runs 0
    /// to 3 and goes back to 0 when the bar closes, so the exchange replays on the next visit.
    /// </summary>
    int dialogueIndex2 = 0;

    /// <summary>
    /// These count up only while the matching construction object is active (d equal to 80 for the
    /// shop). At 5 or more, RandomChecks swaps in the finished building and resets the count to 0.
    /// </summary>
    public float hutTimer;
    public float tentTimer;
    public float shopTimer;

    /// <summary>
    /// Local x position FixedUpdate walks toward; it is compared with transform.localPosition.x.
    /// Cases 42, 48 and 59 set it to the hut, tent and shop targets in that order.
    /// </summary>
    public float currentTarget;
    [Space(4)]
    public float hutTarget;
    public float tentTarget;
    public float bridgeTarget;
    public float shopTarget;

    /// <summary>
    /// Counts unscaled time while d equals 83, after StartEndingVideo; at 3 it triggers the ending
    /// block in RandomChecks.
    /// </summary>
    float timer = 0;

    [Space(10)]
    [Header("Buildings")]
    public SpriteRenderer scene;
    [Space(5)]
    public GameObject hutConstruction;
    public GameObject hutComplete;
    public GameObject tentConstruction;
    public GameObject tentComplete;
    public GameObject shopConstruction;
    public GameObject shopComplete;
    public GameObject stairsComplete;

    [Space(10)]
    [Header("Random")]
    public GameObject[] destroyWhenDone;
    public GameObject[] dissableWhenDone;
    public GameObject[] enableWhenDone;

    [Space(4)]
    public GameObject rokzinGuard;

    /// <summary>
    /// base.Awake runs first so the inherited dialogue state exists before anything here is used.
    /// Instance is overwritten by whichever Lumberjack wakes last. The walk sound comes from the
    /// first child, so that child must carry an AudioSource or FixedUpdate fails on walkAudio. Tick
    /// is then scheduled once per second after a one-second delay.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        Instance = this;
        anim = GetComponent<Animator>();
        rigidbody2d = GetComponent<Rigidbody2D>();
        walkAudio = transform.GetChild(0).GetComponent<AudioSource>();
        jumpAudio = GetComponent<AudioSource>();

        InvokeRepeating("Tick", 1f, 1f);
    }

    void Tick()
    {
        // Counts only while D is 60 and the object is inactive in the hierarchy. While it is
        // active, RandomChecks advances the same cooldown per frame instead.
        if (D == 60 && !gameObject.activeInHierarchy) cooldownTimer++;
    }

    private void Update()
    {
        RandomChecks();
    }

    void RandomChecks()
    {
        // Per-frame part of the cooldown; together with Tick it lets case 60 reach its limit of
        // 60.
        if (d == 60) cooldownTimer += CMath.updateTime;

        // Only buildings that FixedUpdate has switched to their construction object accumulate
        // time. Example: the hut construction turns on when the character reaches hutTarget,
        // hutTimer climbs past 5, and the hut completes on the first frame the player position is
        // outside the scene sprite's bounds.
        if (hutConstruction.activeSelf) hutTimer += CMath.updateTime;
        if (tentConstruction.activeSelf) tentTimer += CMath.updateTime;
        if (d == 80) shopTimer += CMath.updateTime;

        // The swap waits until the player is outside the scene sprite, so the building can finish
        // after more than 5 if the player stays nearby. Resetting the timer to 0 is what lets case
        // 43 (or 49) stop answering with the working line.
        if (hutTimer >= 5f && !scene.Contains(GameInfo.playerPos))
        {
            hutComplete.SetActive(true);
            hutConstruction.SetActive(false);
            hutTimer = 0;
        }

        if (tentTimer >= 5f && !scene.Contains(GameInfo.playerPos))
        {
            tentComplete.SetActive(true);
            tentConstruction.SetActive(false);
            tentTimer = 0;
        }

        if (shopTimer >= 5f && !scene.Contains(GameInfo.playerPos))
        {
            shopComplete.SetActive(true);
            shopConstruction.SetActive(false);
            shopTimer = 0;
        }

        // One-time ending. It runs once timer reaches 3 and sets AreAllQuestsComplete right away,
        // so later frames skip it. Null entries in destroyWhenDone are skipped. Quests are
        // deactivated and the world map told before objects are toggled, the scene-changed signal
        // is sent, and the game is saved last so the save holds the finished state.
        if (timer >= 3f && !AreAllQuestsComplete)
        {
            foreach (var g in destroyWhenDone) if (g != null) Destroy(g);

            QuestsManager.DeactivateAllQuests();
            WorldMap.OnIslandEnding();

            dissableWhenDone.SetActiveSafe(false);
            enableWhenDone.SetActiveSafe(true);

            AreAllQuestsComplete = true;
            EventManager.SignalSceneChanged();
            GameData.instance.Save();
        }

        // Incremented after the check above, so the ending fires on the first frame after the
        // total reaches 3. Unscaled time keeps it counting while time scale is changed during the
        // video.
        if(d == 83) timer += CMath.updateUnscaledTime;
    }

    /// <summary>
    /// When either final-boss flag is set, the quest chain is bypassed and the short three-line
    /// exchange plays instead. Otherwise the switch on D picks the next line. Values missing from
    /// the switch, such as 13, 31 or 62, make a call do nothing.
    /// </summary>
    protected override void OnInteract()
    {
        base.OnInteract();

        // Early check for Final Boss
        if (FlorpGeneral.IsDefeated || RokzinChief.DefeatedFlorpGeneralTogether)
        {
            // Each press shows the next line; the fourth closes the bar and resets to 0.
            switch(dialogueIndex2)
            {
                case 0:
                    ChangeDialogue(noNeedD1);
                    dialogueIndex2 = 1;
                    break;
                case 1:
                    ChangeDialogue(noNeedD2);
                    dialogueIndex2 = 2;
                    break;
                case 2:
                    ChangeDialogue(noNeedD3);
                    dialogueIndex2 = 3;
                    break;
                case 3:
                    EnableBar(false);
                    dialogueIndex2 = 0;
                    break;
            }

            return;
        }

        // Negative cases are the refusal branches chosen by the yes/no callbacks below.
        switch (D)
        {
            case 0: ChangeDialogue(1, talk1D1); break;
            case 1: ChangeDialogue(2, talk1D2); break;
            case 2: ChangeDialogue(3, talk1D3); break;
            case 3: ChangeDialogue(4, talk1D4); break;
            case 4: ChangeDialogue(5, talk1D5); break;
            case 5: ChangeDialogue(6, talk1D6); break;
            case 6: ChangeDialogue(7, talk1D7); break;
            case 7: ChangeDialogue(8, talk1D8); break;
            case 8: ChangeDialogue(9, talk1D9); break;
            case 9: ChangeDialogue(10, talk1D10); break;
            case 10: ChangeDialogue(11, talk1D11); break;
            case 11: ChangeDialogue(12, talk1D12); break;
            // Shows a yes/no prompt; OnQuest1Buttons moves to 15 on accept or -15 on refuse.
            case 12: ChangeDialogueYesNoButtons(13, talk1D13, OnQuest1Buttons); break;
            case -15: ChangeDialogue(-16, deny1D2); break;
            // After a refusal the bar closes with 5, the case that goes on with talk1D6, so the
            // next talk repeats the request and prompt without the greeting.
            case -16: EnableBar(5, false); break;
            // Reassigning MonsterKilled to itself re-runs its setter once quest 1 is set, so a
            // kill made before accepting is reported to the new quest at once. Item 368 is changed
            // by one.
            case 15: ChangeDialogue(16, accept1D2); SetQuest(1, true); MonsterKilled = MonsterKilled; ChangeItems(368, 1); break;
            case 16: ChangeDialogue(17, accept1D3); break;
            case 17: ChangeDialogue(18, accept1D4); break;
            case 18: ChangeDialogue(19, accept1D5); break;
            case 19: ChangeDialogue(20, accept1D6); break;
            case 20: ChangeDialogue(21, accept1D7); break;
            case 21: ChangeDialogue(22, accept1D8); break;
            case 22: ChangeDialogue(23, accept1D9); break;
            case 23: ChangeDialogue(24, accept1D10); break;
            case 24: ChangeDialogue(25, accept1D11); break;
            case 25: EnableBar(26, false); break;
            // Nothing happens while the character is walking or not at the player. On an
            // unfinished quest, the midquest line returns to 25, whose case closes the bar back on
            // 26, so the check repeats on every visit.
            case 26: if (!walking && atPlayer)
                {
                    if (ActiveQuest.IsComplete)
                    {
                        ChangeDialogue(27, complete1D1);
                        SetQuest(1, false);
                    }
                    else
                    {
                        ChangeDialogue(25, midquest1D1);
                    }
                }
                break;
            case 27: ChangeDialogue(28, complete1D2); break;
            case 28: ChangeDialogue(29, complete1D3); break;
            case 29: ChangeDialogue(30, complete1D4); break;
            case 30: ChangeDialogueYesNoButtons(31, complete1D5, OnQuest2Buttons); break;
            // Refusing quest 2 ends on 27, so the next talk replays the offer from complete1D2
            // onward.
            case -35: ChangeDialogue(-36, deny2D2); break;
            case -36: EnableBar(27, false); break;
            case 35: ChangeDialogue(36, accept2D2); SetQuest(2, true); break;
            case 36: ChangeDialogue(37, accept2D3); break;
            case 37: ChangeDialogue(38, accept2D4); break;
            case 38: EnableBar(39, false); break;
            case 39: if (!walking && atPlayer)
                {
                    if (ActiveQuest.IsComplete)
                    {
                        ChangeDialogue(40, complete2D1);
                        // Passes a negative count to ChangeItems before the quest is cleared, the
                        // same pattern later hand-ins use with other item numbers and amounts.
                        ChangeItems(231, -20);
                        SetQuest(2, false);
                    }
                    else
                    {
                        ChangeDialogue(38, midquest2D1);
                    }
                }
                break;
            // Quest 3 is set here, on the same line that asks for it, without a separate accept
            // prompt.
            case 40: ChangeDialogue(41, complete2D2); SetQuest(3, true); break;
            case 41: ChangeDialogue(42, complete2D3); break;
            // Sending the character to hutTarget is what later makes FixedUpdate start the hut
            // construction.
            case 42: EnableBar(43, false); currentTarget = hutTarget; break;
            case 43: if (!walking && atPlayer)
                {
                    // While hutTimer is above 0, the hut is still building; the working line
                    // returns to 42, and case 42 sets the hut target again before closing on 43.
                    if(hutTimer > 0f)
                    {
                        ChangeDialogue(42, working); break;
                    }

                    if (ActiveQuest.IsComplete)
                    {
                        ChangeDialogue(46, complete3D1);
                        ChangeItems(72, -10);
                        SetQuest(3, false);
                    }
                    else
                    {
                        ChangeDialogue(44, midquest3D1);
                    }
                }
                break;
            case 44: ChangeDialogue(45, midquest3D2); break;
            case 45: ChangeDialogue(42, midquest3D3); break;
            case 46: ChangeDialogue(47, complete3D2); SetQuest(4, true); break;
            case 47: ChangeDialogue(48, complete3D3); break;
            case 48: EnableBar(49, false); currentTarget = tentTarget; break;
            case 49: if (!walking && atPlayer)
                {
                    // Same building gate as the hut, using tentTimer; the tent starts when
                    // FixedUpdate reaches tentTarget after case 48.
                    if (tentTimer > 0f)
                    {
                        ChangeDialogue(48, working); break;
                    }

                    if (ActiveQuest.IsComplete)
                    {
                        ChangeDialogue(50, complete4D1);
                        ChangeItems(155, -10);
                        SetQuest(4, false);
                    }
                    else
                    {
                        ChangeDialogue(48, midquest4D1);
                    }
                }
                break;
            case 50: ChangeDialogue(51, complete4D2); break;
            case 51: ChangeDialogue(52, complete4D3); break;
            case 52: ChangeDialogue(53, complete4D4); break;
            case 53: ChangeDialogue(54, complete4D5); break;
            case 54: ChangeDialogue(55, complete4D6); break;
            case 55: ChangeDialogue(56, complete4D7); break;
            case 56: ChangeDialogue(57, complete4D8); break;
            case 57: ChangeDialogue(58, complete4D9); break;
            case 58: ChangeDialogue(59, complete4D10); break;
            // Besides closing on 60, this sends the character toward shopTarget, where FixedUpdate
            // starts the shop construction that case 80 later waits for.
            case 59: EnableBar(60, false); currentTarget = shopTarget; break;
            case 60: if (!walking && atPlayer)
                {
                    // The cooldown gate. Below 60 the coolingDown line returns to 59, which closes
                    // on 60 again and repeats the shop target.
                    if (cooldownTimer >= 60)
                    {
                        ChangeDialogue(61, talk2D1);
                    }
                    else
                    {
                        ChangeDialogue(59, coolingDown);
                    }
                }
                break;
            // Both answers of OnWantDrinkButtons move to 63, so the choice changes only the line
            // shown and whether item 122 is given.
            case 61: ChangeDialogueYesNoButtons(62, talk2D2, OnWantDrinkButtons); break;
            case 63: ChangeDialogue(64, talk3D1); break;
            case 64: ChangeDialogue(65, talk3D2); break;
            case 65: ChangeDialogue(66, talk3D3); SetQuest(5, true); break;
            case 66: ChangeDialogue(67, talk3D4); break;
            case 67: EnableBar(68, false); break;
            case 68: if (!walking && atPlayer)
                {
                    if (ActiveQuest.IsComplete)
                    {
                        ChangeDialogue(69, complete5D1);
                        ChangeItems(234, -12);
                        SetQuest(5, false);
                    }
                    else
                    {
                        ChangeDialogue(67, midquest5D1);
                    }
                }
                break;
            case 69: ChangeDialogue(70, complete5D2); break;
            case 70: ChangeDialogue(71, complete5D3); SetQuest(6, true); break;
            case 71: ChangeDialogue(72, complete5D4); break;
            case 72: EnableBar(73, false); break;
            case 73: if (!walking && atPlayer)
                {
                    if (ActiveQuest.IsComplete)
                    {
                        ChangeDialogue(74, complete6D1);
                        ChangeItems(221, -20);
                        SetQuest(6, false);
                    }
                    else
                    {
                        ChangeDialogue(72, midquest6D1);
                    }
                }
                break;
            case 74: ChangeDialogue(75, complete6D2); SetQuest(7, true); break;
            case 75: ChangeDialogue(76, complete6D3); break;
            case 76: EnableBar(77, false); break;
            case 77: if (!walking && atPlayer)
                {
                    if (ActiveQuest.IsComplete)
                    {
                        ChangeDialogue(78, complete7D1);
                        ChangeItems(223, -4);
                        SetQuest(7, false);
                    }
                    else
                    {
                        ChangeDialogue(76, midquest7D1);
                    }
                }
                break;
            case 78: ChangeDialogue(79, complete7D2); break;
            case 79: EnableBar(80, false); break;
            case 80: if (!walking && atPlayer)
                {
                    // Waits for the shop, whose timer RandomChecks runs while d is 80. Until then
                    // the working line goes back to 79.
                    if (shopComplete.activeSelf)
                    {
                        ChangeDialogue(81, doneEverything);
                        SetQuest(7, false);
                    }
                    else
                    {
                        ChangeDialogue(79, working);
                    }
                }
                break;
            // Flags game completion, then delays StartEndingVideo by one second. The bar closes on
            // 82, which has no case, so further interactions do nothing.
            case 81:
                PlayerInventory.OnGameCompletedCheck();
                StatsAndAchievements.getInstance.escapedIsland = true;
                Invoke("StartEndingVideo", 1);
                EnableBar(82, false);
                break;
        }
    }

    /// <summary>
    /// Runs every physics step. Horizontal velocity is walkSpeed times the direction from
    /// CMath.DirectionX, so with the default 5 and a direction of -1 it is -5, while vertical
    /// velocity is kept. Walking stops once CMath.Overlap reports the position within 0.1 of the
    /// target x, or when IsWalkingAllowed is false.
    /// </summary>
    void FixedUpdate()
    {
        Vector2 position = transform.localPosition;
        int x = CMath.DirectionX(position, new Vector2(currentTarget, position.y));

        if (IsWalkingAllowed && !CMath.Overlap(position, new Vector2(currentTarget, position.y), 0.1f))
        {
            rigidbody2d.velocity = new Vector2(walkSpeed * x, rigidbody2d.velocity.y);
            anim.SetBool("Walking", true);
            walkAudio.gameObject.SetActiveSafe(true);
            walking = true;

            // Flips only when the direction disagrees with the facing flag, so standing still (x
            // of 0) never flips.
            if ((!facingRight && x > 0) || (facingRight && x < 0))
                Flip();
        }
        else
        {
            // Reaching a target starts its construction only if neither the construction nor the
            // finished building is active, so a completed building is never rebuilt. These checks
            // run on every idle step, not just on arrival.
            if(currentTarget == hutTarget)
            {
                if(!hutConstruction.activeSelf && !hutComplete.activeSelf) hutConstruction.SetActive(true);
            }
            if (currentTarget == tentTarget)
            {
                if (!tentConstruction.activeSelf && !tentComplete.activeSelf) tentConstruction.SetActive(true);
            }
            if (currentTarget == shopTarget)
            {
                if (!shopConstruction.activeSelf && !shopComplete.activeSelf) shopConstruction.SetActive(true);
            }

            anim.SetBool("Walking", false);
            walkAudio.gameObject.SetActiveSafe(false);
            walking = false;
        }
    }

    /// <summary>
    /// Toggles the flag and mirrors the sprite by negating the x scale; both must change together
    /// or the facing test in FixedUpdate inverts.
    /// </summary>
    void Flip()
    {
        facingRight = !facingRight;
        transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
    }

    /// <summary>
    /// Moves rokzinGuard if it is set and plays the ending video. Setting D to 83 lets RandomChecks
    /// count timer toward the ending block. The stairs are shown and the game saved straight away,
    /// before that block runs.
    /// </summary>
    void StartEndingVideo()
    {
        if(rokzinGuard != null) rokzinGuard.transform.localPosition = new Vector2(-8.776f, -1.977f);

        VideoManager.PlayVideo("ending-4", true);
        D = 83;

        stairsComplete.SetActive(true);
        GameData.instance.Save();
    }

    /// <summary>
    /// Writes the inherited quest field. Clearing ignores q and always writes 0, so SetQuest(7,
    /// false) and SetQuest(1, false) act the same.
    /// </summary>
    void SetQuest(int q, bool active)
    {
        if (active) quest = q;
        else quest = 0;
    }

    /// <summary>
    /// Index 0 is the accept button; any other index counts as a refusal. OnQuest2Buttons and
    /// OnWantDrinkButtons use the same rule.
    /// </summary>
    void OnQuest1Buttons(int pressedIndex)
    {
        if (pressedIndex == 0) ChangeDialogue(15, accept1D1);
        else ChangeDialogue(-15, deny1D1);
    }

    void OnQuest2Buttons(int pressedIndex)
    {
        if (pressedIndex == 0) ChangeDialogue(35, accept2D1);
        else ChangeDialogue(-35, deny2D1);
    }

    void OnWantDrinkButtons(int pressedIndex)
    {
        if (pressedIndex == 0)
        {
            ChangeDialogue(63, yesDrink);
            ChangeItems(122, 1);
        }
        else ChangeDialogue(63, noDrink);
    }
}
