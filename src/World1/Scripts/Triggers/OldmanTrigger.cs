/*
 * Hides Florp in Awake and removes both Florp and this trigger 0.05 s later if the old man is
 * already looking at the player. Otherwise the player's entry lets the old man act and shows Florp
 * 3 s later, and Florp's own entry gives it a new follow target and removes the trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class OldmanTrigger : MonoBehaviour
{
    private Oldman oldmanscript;

    public GameObject Oldman;
    public GameObject Florp;
    private FlorpController florpController;
    public GameObject FlorpNewFollow;

    void Awake() {
        oldmanscript = Oldman.GetComponent<Oldman>();
        florpController = Florp.GetComponent<FlorpController>();
        Florp.SetActive(false);

        Invoke("Check", 0.05f);
        Invoke("DeactivateFlorp", 0.03f);

    }

    void Check() {
        if(oldmanscript.lookPlayer == true) {
            Destroy(Florp);
            Destroy(gameObject);
        }
    }
    private void OnTriggerEnter2D(Collider2D other) {
        if (other.gameObject == GameInfo.player) {
            Invoke("ActivateFlorp", 3);
            oldmanscript.allowed = true;
        }
        // Within this class Florp comes back only through ActivateFlorp, so this branch follows a
        // player entry.
        if (other.gameObject == Florp) {
            florpController.WhatToFollow = FlorpNewFollow;
            Destroy(gameObject);
        }
    }
    private void DeactivateFlorp() {
        Florp.SetActiveSafe(false);
    }
    private void ActivateFlorp() {
        Florp.SetActiveSafe(true);
    }
}
