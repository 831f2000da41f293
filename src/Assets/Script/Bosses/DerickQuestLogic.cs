/*
 * Counts each money bag object that has been destroyed as stolen; on the first frame any is gone,
 * it leaves the face-player component enabled and removes only this component, so the check stops
 * running after that.
 */
using UnityEngine;

public class Druggie : Dialogue
{
    public static Druggie instance;

    public GameObject[] moneyBags;

    private AlwaysFacePlayer facePlayer;

    protected override void Awake()
    {
        base.Awake();
        instance = this;
        facePlayer = GetComponent<AlwaysFacePlayer>();
    }

    private void Update()
    {
        facePlayer.enabled = moneyBagsStolen >= 1;

        if (facePlayer.enabled)
        {
            Destroy(this);
        }
    }

    public int moneyBagsStolen
    {
        get
        {
            int stolen = 0;
            foreach (GameObject moneyBag in moneyBags)
            {
                if (moneyBag == null) stolen += 1;
            }
            return stolen;
        }
    }
}
