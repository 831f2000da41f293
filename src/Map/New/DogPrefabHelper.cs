using UnityEngine;

using static GeneralUpdateDim;

// Prefab helper for the Dog. Basically just moves the Dog to the position of the DogPrefabHelper, activates it and destroys the helper.
public class DogPrefabHelper : MonoBehaviour {

    // Awake is called when the script is loaded.
    protected void Awake() {
        // Dog.instance must already exist. The helper only marks the position and removes itself
        // in the same Awake.
        Dog.instance.transform.position = transform.position;
        Dog.instance.gameObject.SetActive(true);
        Destroy(gameObject);
    }

}
