/*
 * Keeps the Button's interactable flag the inverse of locked, rechecked every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovieData : MonoBehaviour {

    public bool locked;

    [HideInInspector] public Button btn;

    private void Awake() {
        btn = GetComponent<Button>();
        LockCheck();
    }

    private void Update() {
        LockCheck();
    }

    void LockCheck() {
        btn.interactable = !locked;
    }
}
