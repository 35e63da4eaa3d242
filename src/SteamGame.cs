/*
 * Ties Steam lobbies to a networked game. When Steam reports a new lobby, its name and the host's
 * Steam ID are stored in it and a host starts; a user who enters a lobby without a running server
 * reads that ID and starts a client aimed at it. Listing clears the stored IDs and asks for
 * lobbies, then requests each found lobby's data, and each data reply hands the whole ID list to
 * the games list for display. Handlers are registered in Start, so replies to calls made before
 * Start reach none, and the NetworkManager must be on the same object.
 */
using System.Collections.Generic;
using UnityEngine;
using Mirror;
using Steamworks;

public class SteamGame : MonoBehaviour
{
    public static SteamGame instance;

    public ulong currentLobbyID;
    public List<CSteamID> lobbyIDs = new List<CSteamID>();

    private string gameName;
    private NetworkManager manager;

    protected Callback<LobbyCreated_t> lobbyCreated;
    protected Callback<LobbyEnter_t> lobbyEntered;
    protected Callback<LobbyMatchList_t> lobbyList;
    protected Callback<LobbyDataUpdate_t> lobbyDataUpdated;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    private void Start()
    {
        manager = GetComponent<NetworkManager>();
        lobbyCreated = Callback<LobbyCreated_t>.Create(OnLobbyCreated);
        lobbyEntered = Callback<LobbyEnter_t>.Create(OnLobbyEntered);
        lobbyList = Callback<LobbyMatchList_t>.Create(OnGetLobbyList);
        lobbyDataUpdated = Callback<LobbyDataUpdate_t>.Create(OnGetLobbyData);
    }

    /// <summary>
    /// gameName is held until OnLobbyCreated, because the lobby ID needed to store it only arrives
    /// with that callback.
    /// </summary>
    public void HostGame(string gameName, int maxPlayers, bool friendsOnly)
    {
        this.gameName = gameName;
        SteamMatchmaking.CreateLobby(friendsOnly ? ELobbyType.k_ELobbyTypeFriendsOnly : ELobbyType.k_ELobbyTypePublic, maxPlayers);
    }

    public void GetLobbiesList()
    {
        lobbyIDs.Clear();
        SteamMatchmaking.RequestLobbyList();
    }

    public void JoinGame(CSteamID lobbyID)
    {
        SteamMatchmaking.JoinLobby(lobbyID);
    }

    private void OnLobbyCreated(LobbyCreated_t callback)
    {
        currentLobbyID = callback.m_ulSteamIDLobby;
        SteamMatchmaking.SetLobbyData((CSteamID)currentLobbyID, "name", gameName);
        SteamMatchmaking.SetLobbyData((CSteamID)currentLobbyID, "HostAddress", SteamUser.GetSteamID().ToString());
        manager.StartHost();
    }

    private void OnLobbyEntered(LobbyEnter_t callback)
    {
        currentLobbyID = callback.m_ulSteamIDLobby;
        // The host enters its own lobby too.
        if(!NetworkServer.active)
        {
            manager.networkAddress = SteamMatchmaking.GetLobbyData((CSteamID)currentLobbyID, "HostAddress");
            manager.StartClient();
        }
    }

    private void OnGetLobbyList(LobbyMatchList_t result)
    {
        GamesListManager.instance.DestroyGames();
        for(int i = 0; i < result.m_nLobbiesMatching; i++)
        {
            CSteamID lobbyID = SteamMatchmaking.GetLobbyByIndex(i);
            lobbyIDs.Add(lobbyID);
            SteamMatchmaking.RequestLobbyData(lobbyID);
        }
    }

    private void OnGetLobbyData(LobbyDataUpdate_t result)
    {
        GamesListManager.instance.DisplayGames(lobbyIDs, result);
    }
}
