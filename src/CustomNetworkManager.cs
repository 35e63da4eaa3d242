/*
 * Builds a player from the prefab for each connection the server adds, numbers it
 * gamePlayers.Count + 1 and pairs it with the lobby member at index Count, so the first player
 * gets member 0, then hands it to the server.
 */
using System.Collections.Generic;
using Mirror;
using Steamworks;

public class CustomNetworkManager : NetworkManager
{
    public List<PlayerObjectController> gamePlayers = new List<PlayerObjectController>();

    public override void OnServerAddPlayer(NetworkConnectionToClient conn)
    {
        PlayerObjectController gamePlayer = Instantiate(playerPrefab).GetComponent<PlayerObjectController>();
        gamePlayer.connectionId = conn.connectionId;
        // The n-th player is the lobby's n-th member.
        gamePlayer.playeridNumber = gamePlayers.Count + 1;
        gamePlayer.playerSteamId = SteamMatchmaking.GetLobbyMemberByIndex((CSteamID)SteamGame.instance.currentLobbyID, gamePlayers.Count).m_SteamID;
        NetworkServer.AddPlayerForConnection(conn, gamePlayer.gameObject);
    }
}
