/*
 * Runs the crystal cave boss encounter. SaveCheck runs at load and removes the encounter if the
 * boss or checkpoint is already gone, all crystals are collected or a rock is damaged. From 0.6
 * seconds on, Update waits for all crystals to go or any rock to drop below 80% health, then makes
 * the rocks unminable, marks the fight as in progress and runs DropBoss. DropBoss sequences
 * blocker and music, wall, lights, fall, health bar, speech and movement over 5.5 seconds, while
 * BossDie, DestroyBarrier and ResetFight serve outside callers.
 */
using UnityEngine;

public class VeezofoozHelper : MonoBehaviour
{
    public static VeezofoozHelper instance;

    public Veezofooz boss;
    public Checkpoint bossCheckpoint;
    public GameObject blocker;
    public GameObject rockBarrier;
    public GameObject rockBarrierDestroyed;
    public AudioClip bossMusic, crystalCaveMusic;
    public GameObject[] crystals;
    public DestroyableObject[] rocks;

    private bool started, done;

    /// <summary>
    /// A destroyed boss compares equal to null, so this turns true once the boss object is
    /// destroyed.
    /// </summary>
    private bool dead => boss == null;

    void Awake()
    {
        instance = this;
        // SaveCheck at 0.05 seconds runs before started turns true at 0.6, so saved progress is
        // checked before Update can begin the fight.
        Invoke("SetStart", 0.6f);
        Invoke("SaveCheck", 0.05f);
    }

    private void SaveCheck()
    {
        if (dead || bossCheckpoint == null || CrystalsGone || rocksTouched)
        {
            GameInfo.bossFightInProgress = false;

            if (boss != null)
                Destroy(boss.gameObject);
            Destroy(gameObject);
        }
    }

    private void SetStart()
    {
        started = true;
    }

    public static void ResetFight()
    {
        if (instance != null)
            instance.ResetFightInternal();
    }

    private void ResetFightInternal()
    {
        // The barrier is hidden and moved back to its start position; DropBoss shows it again
        // through DropWall two seconds after this call.
        rockBarrier.SetActive(false);
        rockBarrier.transform.localPosition = new Vector2(-10.24f, 4.14f);
        Invoke("DropBoss", 1.0f);
    }

    void Update()
    {
        // Until SetStart runs, nothing is checked.
        if (!started) return;

        if (dead)
        {
            GameInfo.bossFightInProgress = false;

            if (boss != null)
                Destroy(boss.gameObject);
            Destroy(gameObject);
        }

        // done keeps the fight from being triggered more than once.
        if (!done)
            CrystalCheck();
    }

    private void CrystalCheck()
    {
        // The fight starts on either condition: every crystal gone, or any rock damaged.
        if (!CrystalsGone && !rocksTouched) return;

        if (dead)
        {
            RocksMinable(true);

            GameInfo.bossFightInProgress = false;

            if (boss != null)
                Destroy(boss.gameObject);
            Destroy(gameObject);
        }

        RocksMinable(false);

        GameInfo.bossFightInProgress = true;
        done = true;
        Invoke("DropBoss", 1.0f);
    }

    private bool CrystalsGone
    {
        get
        {
            // Destroyed or unset crystals count as gone, so an empty array reports true at once.
            foreach (GameObject crystal in crystals)
                if (crystal != null)
                    return false;

            return true;
        }
    }

    private bool rocksTouched
    {
        get
        {
            // Any single rock under 80% health is enough; an empty array reports false.
            foreach (DestroyableObject rock in rocks)
                if (rock != null && rock.healthPercent < 80f)
                    return true;

            return false;
        }
    }

    void RocksMinable(bool minable)
    {
        // Only rocks whose state differs are changed, and missing rocks are skipped.
        foreach (DestroyableObject rock in rocks)
            if (rock != null && rock.enabled != minable)
                rock.enabled = minable;
    }

    public void DropBoss()
    {
        // Delays are relative to this call: wall at 1 second, lights at 2, fall at 4, health bar
        // at 4.5, speech at 5 and movement at 5.5.
        blocker.SetActive(true);
        AudioHandler.instance.ChangeAudio(bossMusic);

        Invoke("DropWall", 1.0f);
        Invoke("DimLights", 2.0f);
        Invoke("BossFall", 4.0f);
        Invoke("HealthBar", 4.5f);
        Invoke("BossSpeak", 5.0f);
        Invoke("AllowBossToMove", 5.5f);
    }

    void DimLights()
    {
        boss.gameObject.SetActive(true);

        // The boss is shown but kept out of physics so it hangs in place until BossFall restores
        // simulation.
        boss.rigidbody2d.isKinematic = true;
        boss.rigidbody2d.simulated = false;

        boss.StartCoroutine(boss.LightsOut());
    }

    public void DestroyBarrier()
    {
        if (blocker != null)
            Destroy(blocker);

        boss.Kill();

        // The boss sprite moves to the Room sorting layer at order 9 once it is killed here.
        boss.spriteRenderer.sortingLayerName = "Room";
        boss.spriteRenderer.sortingOrder = 9;

        rockBarrierDestroyed.transform.position = rockBarrier.transform.position;
        rockBarrierDestroyed.SetActive(true);

        rockBarrier.SetActive(false);
        // The intact barrier is hidden at once and destroyed 0.1 seconds later, with the broken
        // version left at its position.
        Destroy(rockBarrier, 0.1f);
    }

    void BossFall()
    {
        if (bossCheckpoint != null)
            bossCheckpoint.gameObject.SetActive(true);

        // Schedules the boss's NullAttack 0.6 seconds after it starts falling.
        boss.Invoke("NullAttack", 0.6f);
        boss.gameObject.SetActive(true);
        boss.rigidbody2d.isKinematic = false;
        boss.rigidbody2d.simulated = true;
    }

    void DropWall()
    {
        rockBarrier.SetActive(true);
    }

    void HealthBar()
    {
        StaticDisplay.SetBossHealthBar(boss.health, boss.maxHealth);
    }

    void AllowBossToMove()
    {
        boss.active = true;
        boss.allowed = true;
    }

    public void BossDie()
    {
        Invoke("ResetMusic", 1f);
        // The health bar is cleared at once, ResetMusic follows at 1 second, and the helper is
        // destroyed at 2.
        StaticDisplay.SetBossHealthBar(null, null);
        Destroy(gameObject, 2f);
    }

    void ResetMusic()
    {
        // Rocks become minable again when the cave music returns.
        RocksMinable(true);
        AudioHandler.instance.ChangeAudio(crystalCaveMusic);
    }

    void BossSpeak()
    {
        // The checkpoint activated by BossFall is removed one second later, when the boss speaks.
        if (bossCheckpoint != null)
            Destroy(bossCheckpoint.gameObject);

        boss.PlayAudio(ClipType.Regular);
    }

    void OnDestroy()
    {
        // Whichever path destroys the helper, the fight flag ends up cleared.
        GameInfo.bossFightInProgress = false;
    }
}
