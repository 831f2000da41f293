using System.Collections.Generic;
using UnityEngine;

// The crumpet-weed dream: eating crumpet weed (Player) lets the next sleep (Sun) become a crumpet dream
// once the weed has had time to work. Items picked up in a dream (GiveItemNew, RegularDream) are kept
// aside and dropped by the player on waking up (Sun.EnterRoom).
public class DreamHandler : MonoBehaviour {
    public static DreamHandler instance;

    public bool ateCrumpetWeed;
    public bool canHaveCrumpetDream;
    public int timeSinceCrumpetWeedEaten;

    // Seconds after eating before a crumpet dream can happen, and until the weed wears off.
    public int crumpetDreamAfter = 30;
    public int crumpetWeedWearsOffAfter = 600;

    private readonly Dictionary<int, int> dreamInventory = new Dictionary<int, int>();

    void Awake() {
        instance = this;
        InvokeRepeating(nameof(Tick), 1f, 1f);
    }

    void OnDestroy() {
        if (instance == this) {
            instance = null;
        }
    }

    void Tick() {
        if (!ateCrumpetWeed) {
            timeSinceCrumpetWeedEaten = 0;
            return;
        }

        timeSinceCrumpetWeedEaten++;
        if (timeSinceCrumpetWeedEaten >= crumpetWeedWearsOffAfter) {
            ateCrumpetWeed = false;
            canHaveCrumpetDream = false;
            timeSinceCrumpetWeedEaten = 0;
        } else if (timeSinceCrumpetWeedEaten >= crumpetDreamAfter) {
            canHaveCrumpetDream = true;
        }
    }

    public static void AddItem(int id, int count) {
        if (instance == null || count <= 0) {
            return;
        }
        instance.dreamInventory.TryGetValue(id, out int current);
        instance.dreamInventory[id] = current + count;
    }

    public static void DropDreamInventory() {
        if (instance == null) {
            return;
        }
        if (GameInfo.player != null) {
            foreach (KeyValuePair<int, int> item in instance.dreamInventory) {
                ExtraFunctions.DropItem(GameInfo.player, item.Key, item.Value);
            }
        }
        instance.dreamInventory.Clear();
    }
}
