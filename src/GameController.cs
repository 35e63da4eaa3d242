/*
 * Fills the in-game panel with the current lobby's name from Steam and one line per player held by
 * the network manager, rebuilt from empty on each call, and finds the local player by object name.
 * The first instance to wake stays the shared one.
 */
using UnityEngine;
using Steamworks;
using TMPro;
using Mirror;

public class GameController : MonoBehaviour
{
    public static GameController instance;

    public TextMeshProUGUI gameNameText;
    public TextMeshProUGUI playerListText;
    public GameObject localPlayerObject;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    public void UpdateGameName()
    {
        gameNameText.text = SteamMatchmaking.GetLobbyData((CSteamID)SteamGame.instance.currentLobbyID, "name");
    }

    public void UpdatePlayerList()
    {
        playerListText.text = "";
        foreach(PlayerObjectController player in ((CustomNetworkManager)NetworkManager.singleton).gamePlayers)
        {
            playerListText.text += player.playerName + "\n";
        }
    }

    public void FindLocalPlayer()
    {
        localPlayerObject = GameObject.Find("LocalGamePlayer");
    }
}
