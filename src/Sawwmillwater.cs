/*
 * Toggles a water wheel with a lever the player uses by pressing Interact while standing in the
 * lever's trigger. The lever sprite holds the state: sprite 1 means running. Switching sets the
 * wheel animators' speed, the wheel objects' active state and the money bag colliders to match.
 * The wheel starts running on wake.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;
using VelsaVel.EasyAudio;

public class SawmillLever : MonoBehaviour 
{
    [Space(4)]
    [SerializeField] private Sprite[] leverStateSprites = null;
    [SerializeField] private List<Collider2D> moneyBags = new List<Collider2D>();
    [SerializeField] private GameObject[] waterWheelObjects = null;
    [SerializeField] private Animator[] waterWheelAnimators = null;

    [SerializeField] private AudioClip[] interactClips = null;
    [Space(6)]
    [SerializeField] private float interactClipsVolume = 0.4f;

    private SpriteRenderer spriteRenderer;
    private bool atPlayer = false;

    /// <summary>
    /// Needs at least two sprites; the state is read back from the renderer, so any other sprite
    /// set on it reads as inactive.
    /// </summary>
    private bool IsActive { get { return spriteRenderer.sprite == leverStateSprites[1]; } }
    private bool IsInteractable { get { return atPlayer && GameInfo.playerAlive; } }


    #region Functions|Private
        private void Awake()
        {
            spriteRenderer = GetComponent<SpriteRenderer>();
            SetWaterWheelActive(true);

            InputManager.Player.Actions.Interact.performed += OnInteractInputDown;
        }

        protected void OnDestroy()
        {
            // Removes the handler added in Awake, so the input action no longer calls into a
            // destroyed lever.
            InputManager.Player.Actions.Interact.performed -= OnInteractInputDown;
        }

        protected void OnInteractInputDown(InputAction.CallbackContext obj)
        {
            if (IsInteractable) UseLever();
        }


        private void UseLever()
        {
            EasyAudioCore.PlayClip(interactClips.RandomItem(), interactClipsVolume, VelsaVel.EasyAudio.AudioType.Default);
            SetWaterWheelActive(!IsActive);
        }

        private void SetWaterWheelActive(bool value)
        {
            //Set sprite:
                int index = value ? 1 : 0;
                // Index 1 for running and 0 for stopped also serves as the animator speed, which
                // freezes the wheel animations at 0 and plays them at normal speed at 1.
                spriteRenderer.sprite = leverStateSprites[index];

            foreach (Animator animator in waterWheelAnimators)
                if (animator != null && animator.speed != index)
                    animator.speed = index;
            
            foreach (GameObject gameObject in waterWheelObjects)
                if (gameObject != null && gameObject.activeSelf != value)
                    gameObject.SetActive(value);

            // The bag colliders are the inverse of the wheel: disabled while it runs and enabled
            // once it stops.
            if (!moneyBags.NullOrEmpty())
                foreach (Collider2D moneyBag in moneyBags)
                    if (moneyBag != null && moneyBag.enabled == value)
                        moneyBag.enabled = !value;
        }
    #endregion

    #region Functions|Private|MonoBehaviour
        private void OnTriggerEnter2D(Collider2D other) { if (other.gameObject == GameInfo.player) atPlayer = true; }
        private void OnTriggerExit2D(Collider2D other) { if (other.gameObject == GameInfo.player) atPlayer = false; }
    #endregion
}
