/*
 * Controls an old man who walks at maxspeed while allowed and shows a warning once the player is
 * within 10 units, closing it 2.25 seconds later. When he enters his Home trigger he stops and
 * turns to face the player. Awake sets a static instance and silences his walking audio. Walking
 * animation and audio follow whether maxspeed is nonzero.
 */
using UnityEngine;

public class Oldman : Dialogue
{
    public static Oldman instance;
    
    private Animator anim;
    private Rigidbody2D rigidbody2d;

    public GameObject WalkingAudio;
    public float maxspeed = -8f;
    public GameObject Home;
    private AlwaysFacePlayer lookplayer;

    public int D;
    public bool allowed;
    public DContent run = new DContent("Run for your life! There's a Florp heading this way!", Speaker.OldMan);
    public bool lookPlayer
    {
        get { return lookplayer.enabled; }
        set { lookplayer.enabled = value; }
    }

    protected override void Awake()
    {
        base.Awake();

        instance = this;

        anim = GetComponent<Animator>();
        lookplayer = GetComponent<AlwaysFacePlayer>();
        rigidbody2d = GetComponent<Rigidbody2D>();

        WalkingAudio.SetActive(false);
        lookplayer.enabled = false;
    }

    private void FixedUpdate()
    {
        if (allowed)
        {
            rigidbody2d.velocity = new Vector2(maxspeed, rigidbody2d.velocity.y); 
        }
    }

    private void Update()
    {
        atPlayer = ExtraFunctions.Overlap(transform.position, GameInfo.playerPos, 10f);

        // d and atPlayer come from Dialogue; the warning is shown only while d is 0.
        if (atPlayer && d == 0)
        {
            ChangeDialogue(1, run, true);
            Invoke("CloseDialoge", 2.25f);
        }

        if (maxspeed != 0)
        {
            anim.SetBool("Walking", true);
            WalkingAudio.SetActiveSafe(true);
        }
        else
        {
            anim.SetBool("Walking", false);
            WalkingAudio.SetActiveSafe(false);
        }
    }

    private void CloseDialoge()
    {
        EnableBar(10, false);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // A speed of 0 stops FixedUpdate's movement and switches Update to idle animation and
        // silent audio.
        if (other.gameObject == Home)
        {
            maxspeed = 0f;
            lookplayer.enabled = true;
        }
    }
}
