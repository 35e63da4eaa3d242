// Stand-in for Steamworks.NET: Steam in memory; HostOtherLobby, its own entry, is for the example.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks;

public struct CSteamID
{
    public ulong m_SteamID;
    public static explicit operator CSteamID(ulong id) => new() { m_SteamID = id };
    public override string ToString() => m_SteamID.ToString();
}

public enum ELobbyType { k_ELobbyTypeFriendsOnly, k_ELobbyTypePublic }
public struct LobbyCreated_t { public ulong m_ulSteamIDLobby; }
public struct LobbyEnter_t { public ulong m_ulSteamIDLobby; }
public struct LobbyMatchList_t { public uint m_nLobbiesMatching; }
public struct LobbyDataUpdate_t { public ulong m_ulSteamIDLobby; }

public class Callback<T>
{
    public delegate void DispatchDelegate(T param);
    public static Callback<T> Create(DispatchDelegate func) { SteamAPI.calls.Add(func); return new(); }
    /// <summary>
    /// Runs each handler at once, inside the call that posts it, in this stub; Steamworks.NET
    /// delivers callbacks later, from SteamAPI.RunCallbacks.
    /// </summary>
    internal static void Post(T param) { foreach (var call in SteamAPI.calls.OfType<DispatchDelegate>().ToList()) call(param); }
}

public static class SteamAPI
{
    internal static List<Delegate> calls = new();
    internal static List<Lobby> lobbies = new();
    internal static ulong lastId = 76561197960265728, user = ++lastId;
    public static bool Init() { calls.Clear(); lobbies.Clear(); return true; }
}

class Lobby
{
    public ulong id = ++SteamAPI.lastId;
    public bool listed;
    public List<ulong> members = new();
    public Dictionary<string, string> data = new();
}

public static class SteamUser { public static CSteamID GetSteamID() => (CSteamID)SteamAPI.user; }
/// <summary>
/// Gives the operating system's user name in this stub, not the Steam persona name.
/// </summary>
public static class SteamFriends { public static string GetPersonaName() => Environment.UserName; }

public static class SteamMatchmaking
{
    static List<Lobby> found;
    static Lobby Find(CSteamID lobby) => SteamAPI.lobbies.First(l => l.id == lobby.m_SteamID);
    public static void SetLobbyData(CSteamID lobby, string key, string value) => Find(lobby).data[key] = value;
    /// <summary>
    /// An unknown lobby throws here, since First finds nothing; Steam gives an empty string.
    /// </summary>
    public static string GetLobbyData(CSteamID lobby, string key) => Find(lobby).data.GetValueOrDefault(key, "");
    public static CSteamID GetLobbyMemberByIndex(CSteamID lobby, int index) => (CSteamID)Find(lobby).members[index];
    public static CSteamID GetLobbyByIndex(int index) => (CSteamID)found[index].id;
    public static void RequestLobbyData(CSteamID lobby) => Callback<LobbyDataUpdate_t>.Post(new() { m_ulSteamIDLobby = lobby.m_SteamID });

    // The user enters its new lobby. No other user joins, so the member limit binds nobody.
    public static void CreateLobby(ELobbyType type, int maxMembers)
    {
        var lobby = new Lobby { listed = type == ELobbyType.k_ELobbyTypePublic, members = { SteamAPI.user } };
        SteamAPI.lobbies.Add(lobby);
        Callback<LobbyCreated_t>.Post(new() { m_ulSteamIDLobby = lobby.id });
        Callback<LobbyEnter_t>.Post(new() { m_ulSteamIDLobby = lobby.id });
    }

    public static void HostOtherLobby(string name)
    {
        var host = ++SteamAPI.lastId;
        SteamAPI.lobbies.Add(new() { listed = true, members = { host }, data = { ["name"] = name, ["HostAddress"] = host + "" } });
    }

    // Public lobbies only, as Steam's search lists them.
    public static void RequestLobbyList()
    {
        found = SteamAPI.lobbies.Where(l => l.listed).ToList();
        Callback<LobbyMatchList_t>.Post(new() { m_nLobbiesMatching = (uint)found.Count });
    }

    public static void JoinLobby(CSteamID lobby)
    {
        Find(lobby).members.Add(SteamAPI.user);
        Callback<LobbyEnter_t>.Post(new() { m_ulSteamIDLobby = lobby.m_SteamID });
    }
}
