using UnityEngine;


// Applies harvest plant zone data to all things entering it.
[RequireComponent(typeof(Collider2D))]
public class MoonkeeHarvestZone : MonoBehaviour {

    // Start is called before the first frame update.
    protected void Start() {
        // Registering in Start lets a manager's Awake from the same load run first. With no
        // manager at that point, the zone stays unregistered.
        MoonkeesManager.Register(this);
    }

    // Called when the object is destroyed.
    protected void OnDestroy() {
        MoonkeesManager.Deregister(this);
    }

}
