/*
 * Runs a three-digit code lock the player can use while standing in its 2D trigger. Interact
 * toggles the panel, and each slot button cycles its digit through 1 to 9. CheckCode compares the
 * digits with PasscodeCowboy.Instance.randomNumbers. The gate animator and green/red lights always
 * follow whether the digits match now, and are re-synced on enable, 0.6 s after Awake, and after
 * each check. Matched digits can no longer be changed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.InputSystem;

public class PassCodeBox : InputListener
{
    public static PassCodeBox instance;
    AudioSource audioSource;
    public AudioClip clickAudio;
    public AudioClip errorAudio;

    public GameObject boxGUI;
    public Animator gate;
    public GameObject[] greenLight;
    public GameObject[] redLight;

    /// <summary>
    /// Set and cleared by the player's trigger enter and exit; interact only toggles the panel
    /// while this is true.
    /// </summary>
    bool atBox;

    public Text slot1AmountText;
    public Text slot2AmountText;
    public Text slot3AmountText;

    /// <summary>
    /// Digits shown in the slots; they stay in 1..9 after a slot's first press, but start from
    /// whatever the inspector holds.
    /// </summary>
    public int slot1Amount;
    public int slot2Amount;
    public int slot3Amount;

    private bool DoNumbersMatch
    {
        get
        {
            // Needs randomNumbers to hold at least three values.
            return this.slot1Amount == PasscodeCowboy.Instance.randomNumbers[0] 
                && this.slot2Amount == PasscodeCowboy.Instance.randomNumbers[1] 
                && this.slot3Amount == PasscodeCowboy.Instance.randomNumbers[2];
        }
    }

    private bool IsOpen
    {
        get
        {
            return this.boxGUI.activeSelf;
        }
    }

    protected override void Awake()
    {
        // Base Awake runs first, then the panel starts hidden.
        base.Awake();

        PassCodeBox.instance = this;
        this.audioSource = base.GetComponent<AudioSource>();
        this.Invoke("LoadCheck", 0.6f);
        this.SetActive(false);
    }

    private void OnEnable()
    {
        this.LoadCheck();
    }

    private void LoadCheck()
    {
        this.SyncCounterTexts();
        this.SyncGateState();
    }

    protected override void OnExitInputDown(InputAction.CallbackContext obj)
    {
        base.OnExitInputDown(obj);

        if (this.IsOpen)
        {
            // Always closes the panel, since IsOpen is true at this point.
            this.SetActive(!this.IsOpen);
        }
    }

    protected override void OnInteractInputDown(InputAction.CallbackContext obj)
    {
        base.OnInteractInputDown(obj);
        
        if (this.atBox)
        {
            this.SetActive(!this.IsOpen);
        }
    }

    public void ChangeNumber(int slot)
    {
        // A matched code freezes the slots, and the press is ignored without sound.
        if(this.DoNumbersMatch)
        {
            return;
        }

        // Slot numbers other than 1–3 change nothing but still refresh the texts and play the
        // click.
        switch(slot)
        {
            case 1:
                this.IncreaseCounter(ref this.slot1Amount);
                break;
            case 2:
                this.IncreaseCounter(ref this.slot2Amount);
                break;
            case 3:
                this.IncreaseCounter(ref this.slot3Amount);
                break;
        }

        this.SyncCounterTexts();
        this.ClickAudio();
    }

    void IncreaseCounter(ref int counter)
    {
        counter++;
        LoopCounter(ref counter);
    }

    void LoopCounter(ref int counter)
    {
        // Wraps past 9 back to 1, e.g. 9 becomes 10 and then 1; a 0 also becomes 1.
        if (counter == 0 || counter > 9)
        {
            counter = 1;
        }
    }

    void SyncCounterTexts()
    {
        this.slot1AmountText.text = this.slot1Amount.ToString();
        this.slot2AmountText.text = this.slot2Amount.ToString();
        this.slot3AmountText.text = this.slot3Amount.ToString();
    }

    public void CheckCode()
    {
        if(DoNumbersMatch)
        {
            // Sets the stats flag on a match; this method never clears it.
            StatsAndAchievements.getInstance.foundPassCode = true;
            this.ClickAudio();
        }
        else
        {
            this.ErrorAudio();
        }
        // Synced on failure too, so a wrong check keeps the red light on and the gate closed.
        this.SyncGateState();
    }

    void SyncGateState()
    {
        this.greenLight.SetActiveSafe(DoNumbersMatch);
        this.redLight.SetActiveSafe(!DoNumbersMatch);
        this.gate.SetBool("open", DoNumbersMatch);
    }

    public void ClickAudio()
    {
        this.audioSource.clip = this.clickAudio;
        this.audioSource.Play();
    }

    public void ErrorAudio()
    {
        this.audioSource.clip = this.errorAudio;
        this.audioSource.Play();
    }

    void SetActive(bool value)
    {
        this.boxGUI.SetActive(value);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            this.atBox = true;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject == GameInfo.player)
        {
            this.atBox = false;
            // Walking out of the trigger also closes an open panel.
            if (this.IsOpen)
            {
                this.SetActive(false);
            }
        }
    }
}
