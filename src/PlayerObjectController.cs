/*
 * Network player record holding synced IDs and the display name. The owning client sends its Steam
 * persona name to the server, which stores it in playerName. When that value syncs to clients,
 * PlayerNameUpdate runs there and refreshes the player list. Every client adds each spawned player
 * to the manager's gamePlayers and removes it when it stops.
 */
using System.Collections.Generic;
using UnityEngine;
using Mirror;
using Steamworks;

public class PlayerObjectController : NetworkBehaviour
{
    [SyncVar] public int connectionId;
    [SyncVar] public int playeridNumber;
    [SyncVar]  public ulong playerSteamId;
    [SyncVar (hook = nameof(PlayerNameUpdate))] public string playerName;
    CustomNetworkManager manager;
    CustomNetworkManager Manager
    {
        get 
        {
            if(manager != null)
            {
                return manager;
            }
            return manager = NetworkManager.singleton as CustomNetworkManager;
        }
    } 
    public override void OnStartAuthority()
    {
         CmdSetPlayerName(SteamFriends.GetPersonaName());
        gameObject.name = "LocalGamePlayer";
        GameController.instance.FindLocalPlayer();
        GameController.instance.UpdateGameName();
    }
    public override void OnStartClient()
    {
        Manager.gamePlayers.Add(this);
        GameController.instance.UpdateGameName();
        GameController.instance.UpdatePlayerList();
    }
    public override void OnStopClient()
    {
        Manager.gamePlayers.Remove(this);
        GameController.instance.UpdatePlayerList();
    }
    [Command]
    private void CmdSetPlayerName(string pName)
    {
        // Calls the hook directly so that the server side sets the synced field.
        PlayerNameUpdate(this.playerName, pName);
    }
    public void PlayerNameUpdate(string oldValue, string newValue)
    {
        if(isServer)
        {
            this.playerName = newValue;
        }
        if(isClient)
        {
            GameController.instance.UpdatePlayerList();
        }
    }
}
