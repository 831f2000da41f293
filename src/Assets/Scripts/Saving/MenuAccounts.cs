using UnityEngine;

// The accounts part of the main menu: loads which account is current (CSave) and saves it when left.
public class MenuAccounts : MonoBehaviour {
	void Awake() {
		CSave.Load(this);
	}

	void OnDestroy() {
		CSave.Save(this);
	}
}
