/*
 * Runs a shop owner's short talk. Case 0 greets, case 1 opens FleaMarketMenu, and interacting at
 * -1 hides it. When the menu closes, the static OnMenuClose hook shows a farewell at case 2, which
 * resets to 0.
 */
using Object = UnityEngine.Object;

public class FleaMarket : Dialogue
{
    private static FleaMarket instance;

    protected override void Awake()
    {
        // Set before base.Awake, so instance already exists while it runs.
        instance = this;
        base.Awake();
    }

    public DContent shopOpen = new("Hey there! Selling anything? Because I'll buy pretty much anything!", Speaker.FleaMarketOwner);
    public DContent shopClose = new("Come back soon now!", Speaker.FleaMarketOwner);

    protected override void OnInteract()
    {
        base.OnInteract();
        switch (D)
        {
            case 0:
                ChangeDialogue(1, shopOpen);
                break;
                
            case 1:
                EnableBar(-1, false, false);
                FleaMarketMenu.Show();
                break;
                
            case 2:
                EnableBar(0, false);
                break;
                
            case -1:
                FleaMarketMenu.Hide();
                break;
        }
    }

    internal static void OnMenuClose()
    {
        // Menu closes within 2 seconds of the scene fully loading, or with no instance, show no
        // farewell.
        if (TimeManager.TimeSinceSceneFullyLoaded > 2f && instance != null)
        {
            instance.ChangeDialogue(2, instance.shopClose);
        }
    }
}
