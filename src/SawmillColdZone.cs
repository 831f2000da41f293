/*
 * Tracks how long the player has stood inside this trigger and damages them once that time passes
 * a limit raised by the warmth value of their head item. Two repeating timers drive it: Tick every
 * 0.5 s moves the exposure timer, and LateTick every 2 s checks for damage. A static instance
 * exposes an ice overlay value, and sounds play on entry and on each hit.
 */
using UnityEngine;
using VelsaVel.EasyInventory;
using VelsaVel.EasyAudio;

public class ColdZone : MonoBehaviour
{
    #region Variables|Private|Static
        private const float tickTime = 0.5f;
        private const float lateTickTime = 2;

        /// <summary>
        /// Set in Awake, so IceOverlayVisibility reads whichever zone woke most recently.
        /// </summary>
        private static ColdZone instance;
    #endregion

    #region Variables|Private|Inspector
        [SerializeField] private int coldDamage = 7;
        [SerializeField] private AudioClip freezeWarningAudioClip = null;
        [SerializeField] private AudioClip[] freezingAudioClips = null;
        [SerializeField] private float audioClipsVolume = 0.8f;
    #endregion

    #region Variables|Private
        private bool playerInZone;
        private float playerInZoneTimer;
    #endregion


    #region Variables|Public|Static
        //Retrieves the value from 1-0 for how VISIBLE the overlay should be:
        public static float IceOverlayVisibility
        {
            get
            {
                if (instance != null)
                {
                    if (instance.playerInZoneTimer > 0)
                    {
                        // With warmth 5 and 10 s inside, the value is 10 / 20 = 0.5. It never
                        // drops below 0.2 while the timer is positive, and it reaches 1 when
                        // exposure equals the damage threshold. Outside the zone, or with negative
                        // warmth, it holds at 0.2 until the timer drains.
                        return instance.PlayerGearWarmthRating >= 0 && instance.playerInZone ? Mathf.Max(0.2f, instance.playerInZoneTimer / (baseWarmTime + instance.PlayerGearWarmthRating)) : 0.2f;
                    } else return 0;
                } return 0;
            }
        }
    #endregion

    #region Variables|Private|Static
        private const float baseWarmTime = 15;
    #endregion


    #region Functions|Private
        private float PlayerGearWarmthRating
        {
            get
            {
                Slot headSlot = PlayerInventory.GetFirstSlotOfExplicitType(ItemType.Head);
                // Returns 0 when the head slot is empty, so an unprotected player gets only the
                // bare 15 s base.
                return !headSlot.IsNullOrEmpty() ? headSlot.Item.Details.GetValue(ItemValueType.WarmthTime) : 0;
            }
        }
        /// <summary>
        /// Negative warmth turns freezing damage off completely; otherwise damage starts once
        /// exposure passes 15 s plus the warmth value.
        /// </summary>
        private bool IsPlayerTakingDamageFromFreezing { get { if (PlayerGearWarmthRating < 0) return false; else return playerInZone && playerInZoneTimer > baseWarmTime + PlayerGearWarmthRating; } }
        private bool IsPlayerCold { get { return PlayerGearWarmthRating == 0 || IsPlayerTakingDamageFromFreezing; } }
    #endregion


    #region Functions|Private|MonoBehaviour
        private void Awake()
        {
            instance = this;

            InvokeRepeating("Tick", tickTime, tickTime);
            InvokeRepeating("LateTick", lateTickTime, lateTickTime);
        }

        private void Tick()
        {
            // Inside the zone, exposure grows by 0.5 each tick; outside, it drains by 2 - 0.5 =
            // 1.5 each tick, so 6 s of exposure clears in 2 s.
            if (playerInZone) playerInZoneTimer += tickTime;
            else if (playerInZoneTimer > 0) playerInZoneTimer -= lateTickTime - tickTime;
        }

        private void LateTick()
        {
            DamageCheck();
        }

        private void DamageCheck()
        {
            if (IsPlayerTakingDamageFromFreezing) DamagePlayer();
        }

        private void DamagePlayer()
        {
            // The toque is checked before damage is dealt and health is read afterwards, so the
            // stat flag records a death caused by this hit while the toque was worn.
            bool wearingToque = PlayerInventory.IsEquipedHead(ItemNameID.YellowToque);

            GameInfo.playerScript.TakeDamage(coldDamage, true);
            PlayFreezingAudio();

                if (wearingToque && GameInfo.playerHealth <= 0)
                    StatsAndAchievements.getInstance.frozeWithToque = true;
        }

        private void FreezeWarning() { if (IsPlayerCold) { PlayFreezeWarningAudio(); PlayFreezingAudio(); } }

        /// <summary>
        /// The warning fires 3 s after entry only if the player is still inside, because exit
        /// cancels it, and only if IsPlayerCold holds at that moment.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D other) { if (other.gameObject == GameInfo.player) { Invoke("FreezeWarning", 3f); playerInZone = true; } }
        private void OnTriggerExit2D(Collider2D other) { if (other.gameObject == GameInfo.player) { CancelInvoke("FreezeWarning"); playerInZone = false; } }
    #endregion


    #region Functions|Private|Audio
        private void PlayFreezingAudio() { EasyAudioCore.PlayClip(freezingAudioClips.RandomItem(), audioClipsVolume, VelsaVel.EasyAudio.AudioType.Creature); }
        private void PlayFreezeWarningAudio() { EasyAudioCore.PlayClip(freezeWarningAudioClip, audioClipsVolume, VelsaVel.EasyAudio.AudioType.Creature); }
    #endregion
}
