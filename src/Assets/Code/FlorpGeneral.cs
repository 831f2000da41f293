/*
 * Runs the Florp General encounter as steps keyed by D: an opening exchange, then a choice between
 * a boss fight and a deal, then either the fight or the deal and its ending. OnInteract moves D
 * one step per interaction, and OnButtonsOneResult and OnButtonsTwoResult pick the branch at the
 * two button prompts. OnEnable schedules SetStart, DisableAttackable and a repeating flee check.
 * Update keeps the quest value, the trigger size and the final teardown in step with D. Leaving
 * the boss scene suspends the fight through PlayerFled, and a player respawn during an active
 * fight resets the boss.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Video;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class FlorpGeneral : QuestDialogue
{
    #region Variables
    /// <summary>
    /// Set in Awake and read by IsDefeated and WasDealMade. After RandomChecks destroys the object,
    /// it compares equal to null through Unity's overloaded ==.
    /// </summary>
    public static FlorpGeneral Instance { get; private set; }
    
    /// <summary>
    /// Each branch's lines are numbered in the order OnInteract shows them. For example, SetStart
    /// shows firstTalkD1, and cases 2 to 4 show D2 to D4.
    /// </summary>
    public string firstTalkD1 = "";
    public string firstTalkD2 = "";
    public string firstTalkD3 = "";
    public string firstTalkD4 = "";

    public string fightD1 = "";
    public string fightD2 = "";
    public string fightD3 = "";
    
    public string dealD1 = "";
    public string dealD2 = "";
    public string dealD3 = "";
    public string dealD4 = "";

    public string dealAcceptD1 = "";
    public string dealDenyD1 = "";
    public string dealDenyD2 = "";

    public string dealMidquest = "";

    public string dealCompleteD1 = "";
    public string dealCompleteD2 = "";
    public string dealCompleteD3 = "";
    public string dealCompleteD4 = "";
    public string dealCompleteD5 = "";
    public string dealCompleteD6 = "";

    /// <summary>
    /// Fetched in OnEnable; case 23 disables it once the deal is accepted.
    /// </summary>
    private FlorpGeneralAttack attack;
    public GameObject restingGeneral;
    public FlorpGeneralController generalController;
    public FlorpGeneralHealth generalHealth;
    public MobCheck generalAttackable;
    [Space(10)]
    public GameObject bossCheckpoint;
    public GameObject regularCheckpoint;
    public SpriteRenderer bossScene;

    /// <summary>
    /// Set by PlayerFled while the player is outside bossScene during an active fight, and cleared
    /// when they come back.
    /// </summary>
    public bool fled;

    /// <summary>
    /// The first trigger BoxCollider2D found in OnEnable; RandomChecks enlarges it to 6 by 5 during
    /// the deal steps.
    /// </summary>
    private BoxCollider2D radius;
    /// <summary>
    /// Unscaled seconds since PlayMovie2 reset it; when it reaches 2, RandomChecks tears the object
    /// down.
    /// </summary>
    private float time;

    /// <summary>
    /// Reads as defeated when no instance exists, for example after the deal teardown destroys it,
    /// or when boss health is at or below zero. A live general with no health instance reads as not
    /// defeated.
    /// </summary>
    public static bool IsDefeated
    {
        get
        {
            if (Instance == null)
                return true;
            if (FlorpGeneralHealth.instance != null)
            {
                if (FlorpGeneralHealth.instance.currentHealth <= 0)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// True once d reaches 40; case 25 sets D to 40 when the deal quest is turned in.
    /// </summary>
    public static bool WasDealMade
    {
        get
        {
            if (Instance == null)
                return false;
            return Instance.d >= 40;
        }
    }
    #endregion
    #region - Unity Callbacks -
    protected override void Awake()
    {
        base.Awake();
        Instance = this;
        // Removed again in OnDestroy, so respawns no longer reach this object after it is gone.
        Player.onPlayerRespawn += OnPlayerRespawn;
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        Player.onPlayerRespawn -= OnPlayerRespawn;
    }
    private void OnPlayerRespawn()
    {
        // Resets only a fight in progress, meaning the bar is active and the boss still has
        // health. A fled, finished or unstarted fight is left as it is.
        if (FlorpGeneralHealth.instance != null && FlorpGeneralHealth.instance.active && FlorpGeneralHealth.instance.currentHealth > 0)
        {
            ResetFight();
        }
    }
    private void ResetFight()
    {
        FlorpGeneralHealth.instance.currentHealth = FlorpGeneralHealth.instance.startingHealth;
        // Puts the boss back at its fixed local starting spot and redraws the bar at full health.
        transform.localPosition = new Vector2(2.618F, -0.475F);
        StaticDisplay.SetBossHealthBar(FlorpGeneralHealth.instance.currentHealth, FlorpGeneralHealth.instance.startingHealth);
    }
    protected override void LoadDataCheck()
    {
        base.LoadDataCheck();
        //fight has been quit
        if (this.D.EqualsAny(12, 13))
        {
            // When D is 12 or 13 on load, quest 1 is restored. UpdateQuestVisuals derives that
            // quest's value from the boss's health.
            ActiveQuestIndex = 1;
        }
        //deal process
        if (this.D.EqualsAny(25, 26, 23))
        {
            // When D is 23, 25 or 26, the deal quest 2 is restored, matching case 25's completion
            // check.
            ActiveQuestIndex = 2;
        }
    }
    #endregion
    #region - Public Events -
    private void OnEnable()
    {
        // Several BoxCollider2D may be attached; the first one marked as a trigger becomes radius.
        // If none is a trigger, radius stays null and RandomChecks skips it.
        BoxCollider2D[] boxColliders = GetComponents<BoxCollider2D>();
        attack = GetComponent<FlorpGeneralAttack>();
        foreach(BoxCollider2D box in boxColliders)
        {
            if (box != null && box.isTrigger)
            {
                radius = box;
                break;
            }
        }
        // SetStart runs at 0.2 s and DisableAttackable at 1 s, so SetStart's move of D to 2
        // happens before DisableAttackable checks d.
        Invoke(nameof(DisableAttackable), 1);
        Invoke(nameof(SetStart), 0.2F);
        // Polls every 0.1 seconds for the player leaving or re-entering the boss scene.
        InvokeRepeating(nameof(PlayerFledCheck), 0.1F, 0.1F);
    }
    public void SetStart()
    {
        // Runs only on a fresh encounter. It silences walking, shows firstTalkD1 and sets D to 2,
        // so the next interaction continues at case 2.
        if (d == 0)
        {
            atPlayer = true;

            generalController.walkAudioSource.gameObject.SetActive(false);
            
            ChangeDialogue(firstTalkD1, Speaker.FlorpGeneral);
            
            D = 2;
        }
    }

    private void PlayerFledCheck()
    {
        // Leaving counts only during an active, not yet fled fight, and returning counts only
        // while fled. Each crossing therefore calls PlayerFled once.
        if (!fled && generalHealth != null && generalHealth.active && !bossScene.Contains(GameInfo.playerPos))
        {
            PlayerFled(true);
        }
        else if (fled && bossScene.Contains(GameInfo.playerPos))
        {
            PlayerFled(false);
        }
    }

    private void DisableAttackable()
    {
        if (d == 2)
        {
            // Keeps the general unhittable during the opening talk; case 12 or case 31 turns it
            // back on when the fight starts.
            generalAttackable.enabled = false;
        }
    }
    /// <summary>
    /// Exactly one checkpoint is active: true picks the boss checkpoint, false picks the regular
    /// one.
    /// </summary>
    public void Checkpoint(bool active)
    {
        bossCheckpoint.SetActiveSafe(active);
        regularCheckpoint.SetActiveSafe(!active);
    }
    public void PlayerFled(bool didFlee)
    {
        fled = didFlee;
        if (fled)
        {
            StaticDisplay.SetBossHealthBar();
            generalHealth.active = false;
            // While fled, health is set 100 above its start, so a startingHealth of 500 becomes
            // 600. Because the bar is inactive, OnPlayerRespawn skips the reset.
            generalHealth.currentHealth = generalHealth.startingHealth + 100;
            Checkpoint(false);
        }
        else
        {
            generalHealth.active = true;
            if (generalHealth != null)
            {
                // Redraws the bar from the stored health and restarts the boss music, and then
                // respawns point back at the boss checkpoint.
                StaticDisplay.SetBossHealthBar(generalHealth.currentHealth, generalHealth.startingHealth);
                generalHealth.BossMusic();
            }
            Checkpoint(true);
        }
    }
    #endregion
    private void Update()
    {
        UpdateQuestVisuals();
        RandomChecks();
    }
    

    private void UpdateQuestVisuals()
    {
        if (ActiveQuestIndex == 1 && ActiveQuest != null)
        {
            // The quest value is 1 when a health instance exists with health at or below zero, and
            // 0 otherwise.
            ActiveQuest.SetValue((FlorpGeneralHealth.instance != null && FlorpGeneralHealth.instance.currentHealth <= 0).ToInt());
        }
    }
    private void RandomChecks()
    {
        // At D 25, and from D 40 on, the trigger is enlarged to 6 by 5. The size comparison avoids
        // writing the same value every frame.
        if (this.D == 25 || this.D >= 40)
        {
            if (radius != null && radius.size != new Vector2(6, 5))
            {
                radius.size = new Vector2(6, 5);
            }
        }

        if (this.D >= 55)
        {
            // Unscaled time keeps counting even when Time.timeScale is changed, for example to 0,
            // so teardown follows PlayMovie2 by 2 real seconds.
            this.time += Time.unscaledDeltaTime;
            if (this.time >= 2F)
            {
                // Clears the other quest givers' quests, shows the resting general in its place
                // and destroys this object, after which IsDefeated reads true.
                DeactivateQuests();
                restingGeneral.SetActive(true);
                Destroy(gameObject);
            }
        }
    }
    protected override void OnInteract()
    {
        base.OnInteract();

        // Each case shows a line and sets the next value of D. Cases 4 and 22 show button prompts
        // instead, and the handlers for those prompts continue at 10 or 20, and at 23 or 30.
        switch (D)
        {
            case 2:
                ChangeDialogue(firstTalkD2, Speaker.Tree);
                D = 3;
                break;

            case 3:
                ChangeDialogue(firstTalkD3, Speaker.FlorpGeneral);
                D = 4;
                break;

            case 4:
                ChangeDialogue(5, firstTalkD4, Speaker.Tree, new DialogueDisplay.ButtonGroup(OnButtonsOneResult, "Fight!", "Make a deal"));
                break;

            case 10:
                ChangeDialogue(fightD2, Speaker.Tree);
                D = 11;
                break;
            case 11:
                ChangeDialogue(fightD3, Speaker.FlorpGeneral);
                D = 12;
                break;

            // Starts the fight. The boss checkpoint, walking, movement, attackability, health bar
            // and quest 1 all switch on, and the player regains control. LoadDataCheck treats D 13
            // as a fight in progress.
            case 12:
                atPlayer = false;
                Checkpoint(true);
                generalController.walkAudioSource.gameObject.SetActive(true);
                generalController.Allowed = true;
                generalController.enabled = true;
                generalAttackable.enabled = true;
                generalHealth.OpenBar();
                generalHealth.active = true;
                ActiveQuestIndex = 1;
                GameInfo.playerScript.allowed = true;
                EnableBar(false);
                D = 13;
                break;

            case 20:
                ChangeDialogue(dealD2, Speaker.Tree);
                D = 21;
                break;
            case 21:
                ChangeDialogue(dealD3, Speaker.FlorpGeneral);
                D = 22;
                break;

            case 22:
                ChangeDialogue(22, dealD4, Speaker.Tree, new DialogueDisplay.ButtonGroup(OnButtonsTwoResult, "Yes", "No"));
                break;

            // The deal is accepted: the general stops attacking and the bar closes. D 25 is the
            // waiting step that later interactions check.
            case 23:
                atPlayer = false;
                attack.enabled = false;
                EnableBar(false);
                D = 25;
                break;

            case 25:
                EnableBar(true);
                // When the quest is done, 8 of item 195 are taken and D moves to 40, the first
                // value WasDealMade counts. Otherwise the reminder is shown, and case 26 returns
                // to 25 on the next interaction.
                if (ActiveQuest.IsComplete)
                {
                    ChangeDialogue(dealCompleteD1, Speaker.Tree);
                    ActiveQuestIndex = 0;
                    ChangeItems(195, 8, Actions.Take);
                    D = 40;
                }
                else
                {
                    ChangeDialogue(dealMidquest, Speaker.FlorpGeneral);
                    D = 26;
                }
                break;
            case 26:
                EnableBar(false);
                D = 25;
                break;

            case 30:
                ChangeDialogue(dealDenyD2, Speaker.FlorpGeneral);
                D = 31;
                break;

            // Starts the fight the same way as case 12 after the deal is refused, ending at D 35.
            case 31:
                atPlayer = false;
                Checkpoint(true);
                generalController.walkAudioSource.gameObject.SetActive(true);
                generalController.Allowed = true;
                generalController.enabled = true;
                generalAttackable.enabled = true;
                generalHealth.OpenBar();
                generalHealth.active = true;
                ActiveQuestIndex = 1;
                EnableBar(false);
                D = 35;
                break;



            case 40:
                ChangeDialogue(dealCompleteD2, Speaker.FlorpGeneral);
                D = 41;
                break;
            case 41:
                ChangeDialogue(dealCompleteD3, Speaker.Tree);
                D = 42;
                break;
            case 42:
                ChangeDialogue(dealCompleteD4, Speaker.FlorpGeneral);
                D = 43;
                break;
            case 43:
                ChangeDialogue(dealCompleteD5, Speaker.FlorpGeneral);
                D = 44;
                break;
            case 44:
                ChangeDialogue(dealCompleteD6, Speaker.FlorpGeneral);
                D = 45;
                break;
            // Final step: records completion and the achievement, closes the bar and starts
            // PlayMovie2 after 2 seconds.
            case 45:
                PlayerInventory.OnGameCompletedCheck();
                StatsAndAchievements.getInstance.madeDealWithFlorpGeneral = true;
                Invoke(nameof(PlayMovie2), 2);
                EnableBar(false);
                D = 50;
                break;
        }
    }

    private void PlayMovie2()
    {
        // time is cleared before D becomes 55, so RandomChecks' 2-second countdown starts from
        // this call. The game is saved before the ending video plays.
        time = 0;
        D = 55;
        generalHealth.DealWithFlorps(true);
        GameData.instance.Save();
        VideoManager.PlayVideo("ending-2", true);
    }


    /// <summary>
    /// Null checks let either quest giver be absent from the scene.
    /// </summary>
    private void DeactivateQuests()
    {
        if (Lumberjack.Instance != null)
        {
            Lumberjack.Instance.ActiveQuestIndex = 0;
        }
        if (RokzinChief.Instance != null)
        {
            RokzinChief.Instance.ActiveQuestIndex = 0;
        }
    }

    /// <summary>
    /// Button 0 leads to the fight lines at 10 and button 1 to the deal lines at 20; any other
    /// index does nothing.
    /// </summary>
    private void OnButtonsOneResult(int buttonIndex)
    {
        if (buttonIndex == 0)
        {
            this.ChangeDialogue(10, fightD1, Speaker.Tree);
        }
        else if (buttonIndex == 1)
        {
            this.ChangeDialogue(20, dealD1, Speaker.Tree);
        }
    }

    /// <summary>
    /// Yes activates the deal quest 2 and continues at 23; No continues with the refusal at 30.
    /// </summary>
    private void OnButtonsTwoResult(int buttonIndex)
    {
        if (buttonIndex == 0)
        {
            this.ChangeDialogue(23, dealAcceptD1, Speaker.Tree);
            ActiveQuestIndex = 2;
        }
        else if (buttonIndex == 1)
        {
            this.ChangeDialogue(30, dealDenyD1, Speaker.Tree);
        }
    }

    #region Event Methods
    /// <summary>
    /// Leaves no quest active, as case 25 also does when the deal is turned in.
    /// </summary>
    public void EndQuest()
	{
        ActiveQuestIndex = 0;
	}
	#endregion
}
