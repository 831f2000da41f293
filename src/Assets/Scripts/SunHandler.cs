/*
 * Drives camera bloom from the Sun's state and turns the Sun off while the player is inside this
 * trigger. Each frame the bloom threshold eases toward 0.55 at night, 0.65 by day, or 0.725 when
 * the Sun is inactive. Entering the trigger, or staying while the Sun still counts as active,
 * clears the Sun's index-0 flag, and leaving sets it again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public class SunHandler : MonoBehaviour {

    private Bloom cameraBloom;

    protected void Awake() {
        this.cameraBloom = Camera.main.GetComponent<Bloom>();
    }

    protected void Update() {
        if (Sun.IsNightTime && Sun.IsActive) {
            this.cameraBloom.bloomThreshold = Mathf.Lerp(this.cameraBloom.bloomThreshold, 0.55f, Time.deltaTime * 2f);
        }
        else if (!Sun.IsNightTime && Sun.IsActive) {
            this.cameraBloom.bloomThreshold = Mathf.Lerp(this.cameraBloom.bloomThreshold, 0.65f, Time.deltaTime * 2f);
        }
        else if (!Sun.IsActive) {
            this.cameraBloom.bloomThreshold = Mathf.Lerp(this.cameraBloom.bloomThreshold, 0.725f, Time.deltaTime * 2f);
        }
    }

    protected void OnTriggerEnter2D(Collider2D other) {
        if(other.gameObject == GameInfo.player) {
            Sun.SetActive(false);
        }
    }

    protected void OnTriggerStay2D(Collider2D other) {
        if(Sun.IsActive && other.gameObject == GameInfo.player) { 
            Sun.SetActive(false);
        }
    }

    protected void OnTriggerExit2D(Collider2D other) {
        if (other.gameObject == GameInfo.player) {
            Sun.SetActive(true);
        }
    }

}
