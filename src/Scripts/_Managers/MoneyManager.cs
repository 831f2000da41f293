using System;
using UnityEngine;
using VelsaVel.EasyAudio;

// This singleton is used to manage money in the game. People think that money should complicate things, but it doesn't really matter how complicated your money system is, in the end they still want and strive for money.
// The money system in this game is actually quite hard to develop, unfortunately, it is vital that a singleton like this is created to manage money in the game... The singleton will handle;
// When money is added (sfx), showing on the HUD, etc.
internal static class MoneyManager
{
    /// <summary>
    /// Runs on first use of MoneyManager, so the scene-load hook is attached only once the class is
    /// touched.
    /// </summary>
    static MoneyManager()
    {
        SceneManager.onSceneLoaded += OnSceneWasLoaded;
    }

    // -- Actions
    internal static Action<decimal> onBalanceChanged;

    // -- Runtime
    private static decimal balance;
    internal static decimal Balance
    {
        get => balance;
        set
        {
            // Every assignment fires onBalanceChanged, even when the value is unchanged.
            balance = value;
            onBalanceChanged?.Invoke(value);

            // Sound effects
            if (TimeManager.TimeSinceSceneFullyLoaded > 1f) EasyAudioCore.PlayClip(EasyAudioCore.ClipTag.CoinsJingle, null, null, 1, true);
        }
    }

    // Display
    internal static Sprite BagIcon => IconDatabase.GetIcon("CashBag");
    internal static Sprite CoinIcon => IconDatabase.GetIcon("Coin");


    // ----- Modules -----
    // General
    private static void OnSceneWasLoaded(int sceneIndex)
    {
        // Writes the field rather than Balance, so a scene load resets money with no callback or
        // sound. Clear goes through the setter instead.
        balance = 0;
    }
    internal static void Clear()
    {
        Balance = 0;
    }

    // Instantiation
    internal static GameObject[] InstantiateMoneyBags(Vector3 position, int count, int value = 10)
    {
        // A count of zero returns an empty array; a negative count throws when the array is
        // created.
        GameObject[] instances = new GameObject[count];

        for (int i = 0; i < count; i++)
        {
            instances[i] = InstantiateMoneyBag(position, value);
        }

        return instances;
    }

    internal static GameObject InstantiateMoneyBag(Vector3 position, int value = 10)
    {
        GameObject go = PrefabManager.Instantiate(PrefabType.MoneyBag, position) as GameObject;
        go.GetComponent<GiveMoney>().moneyToAdd = value;
        return go;
    }

    internal static GameObject[] InstantiateCoins(Vector3 position, int count, int value = 1)
    {
        GameObject[] instances = new GameObject[count];

        for (int i = 0; i < count; i++)
        {
            instances[i] = InstantiateCoin(position, value);
        }

        return instances;
    }

    internal static GameObject InstantiateCoin(Vector3 position, int value = 1)
    {
        GameObject go = ExtraFunctions.InstaniateObject("Prefabs/Coin", position, Quaternion.identity);
        go.GetComponent<GiveMoney>().moneyToAdd = value;
        return go;
    }
}
