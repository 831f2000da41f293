// Stand-in for Steamworks.NET: answers as Steam does when no Steam client runs (not signed in, no user, no callbacks).
using System;

namespace Steamworks
{
    public struct CSteamID
    {
        public ulong m_SteamID;
        public CSteamID(ulong id) { m_SteamID = id; }
    }

    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    public static class SteamUser
    {
        /// <summary>No user is signed in: the empty id.</summary>
        public static CSteamID GetSteamID() => new CSteamID(0);
    }

    public static class SteamFriends
    {
        public static string GetPersonaName() => "";
    }

    /// <summary>A callback registration; with no client running, no callback ever comes.</summary>
    public sealed class Callback<T> where T : struct
    {
        readonly Action<T> dispatched;
        Callback(Action<T> func) { dispatched = func; }
        public static Callback<T> Create(Action<T> func) => new Callback<T>(func);
    }
}
