// Stand-in for Steamworks.NET's example script SteamManager: no Steam client runs here, so it is never initialized.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    public static bool Initialized => false;
}
