/*
 * Runs a musician NPC's conversation as a numbered step machine: each interaction reads the step
 * D, shows one line and names the step that follows. At step 4 a yes/no prompt hands control to
 * OnBuySongButtons, which charges 20 coins when Cash allows, takes a free path otherwise, and
 * closes the bar on a refusal. Both accepting paths end at step -11, where PlaySong starts the
 * clip. ResetSong runs once the clip's length has passed and undoes the visual and music changes.
 */
using UnityEngine;

public class Musician : Dialogue
{
	#region Dialogue
	public DContent talkD1 = new DContent("Hi there, would you like to hear me play a song?", Speaker.Musician);
	public DContent talkD2 = new DContent("Maybe, what's the catch? Why ask me? Why not just play?", Speaker.Tree);
	public DContent talkD3 = new DContent("Because it costs 20 gold coins.", Speaker.Musician);
	public DContent talkD4 = new DContent("Ah, now I see...", Speaker.Tree);
	public DContent talkD5 = new DContent("Pay for song?", Speaker.Tree);

	public DContent denyD1 = new DContent("Sorry, I'm too busy.", Speaker.Tree);
	public DContent denyD2 = new DContent("Come back when you have a little spare time.", Speaker.Musician);

	public DContent acceptNoMoneyD1 = new DContent("I'd love to hear a song, but I'm out of cash...", Speaker.Tree);
	public DContent acceptNoMoneyD2 = new DContent("That's okay, if you don't have any cash, it's free!", Speaker.Musician);

	public DContent acceptD1 = new DContent("Absolutely! Let's hear this masterpiece!", Speaker.Tree);
	public DContent acceptD2 = new DContent("Okay, thank you!", Speaker.Musician);
	#endregion

	[Space(4)]
	[SerializeField]
	AudioClip sceneMusic;
	[SerializeField]
	ParticleSystem musicParticles;
	AudioSource audioSource;

    UnloadScene sceneRoot;
    
    public static Musician Instance { get; private set; }

    /// <summary>
    /// Blocks new conversations while the song plays, so PlaySong cannot be started again over
    /// itself.
    /// </summary>
    protected override bool IsInteractable => base.IsInteractable && !audioSource.isPlaying;

    protected override void Awake()
	{
        Instance = this;
		base.Awake();

		animator = GetComponent<Animator>();
		audioSource = GetComponent<AudioSource>();

		// Kept so ResetSong can check whether the player is still in this NPC's scene.
		sceneRoot = gameObject.GetFirstParentScene();
		SetMusicParticlesActive(false);
	}

	protected override void OnInteract()
	{
		base.OnInteract();

		switch (D)
		{
			// Step 5 has no case, so while the yes/no buttons are up, interacting does nothing
			// until a button is pressed.
			default: return;

			case 0: ChangeDialogue(1, talkD1); return;
			case 1: ChangeDialogue(2, talkD2); return;
			case 2: ChangeDialogue(3, talkD3); return;
			case 3: ChangeDialogue(4, talkD4); return;
			case 4: ChangeDialogueYesNoButtons(5, talkD5, OnBuySongButtons); return;

			case -6: ChangeDialogue(-7, denyD2); return;
			case -7: EnableBar(0, false); return;

			case -10: ChangeDialogue(-11, acceptNoMoneyD2); return;
			case -11: EnableBar(0, false);
				PlaySong(); return;

            // Reached only after paying in OnBuySongButtons, and it joins the free path at -11.
            case 6: ChangeDialogue(-11, acceptD2); return;
        }
	}

	void OnBuySongButtons(int pressedIndex)
	{
		if (pressedIndex == 0)
		{
			if (Cash >= 20)
			{
				ChangeDialogue(6, acceptD1);
				ChangeMoney(-20);
			}
			else
			{
				ChangeDialogue(-10, acceptNoMoneyD1);
			}
		}
		else
		{
			ChangeDialogue(-6, denyD1);
		}
	}

	void PlaySong()
	{
		audioSource.Play();
		// Passes a null clip to AudioHandler while the song plays; ResetSong later hands it
		// sceneMusic again.
		AudioHandler.instance.ChangeAudio(null, 0);

		SetMusicParticlesActive(true);

		animator.SetBool("Play", true);
		// Schedules ResetSong after the clip's length in seconds, so a clip must be set on the
		// AudioSource.
		Invoke(nameof(ResetSong), audioSource.clip.length);
	}

	void ResetSong()
	{
		// Scene music is restored only when the player is still inside this NPC's scene.
		if(sceneRoot.InScene(GameInfo.player))
			AudioHandler.instance.ChangeAudio(sceneMusic);

		SetMusicParticlesActive(false);
		animator.SetBool("Play", false);
	}

	void SetMusicParticlesActive(bool value)
	{
		var emission = musicParticles.emission;
		emission.enabled = value;
	}
}
