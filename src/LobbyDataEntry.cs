/*
 * One lobby row in the join list: it shows the lobby name, or "Empty" when the name is an empty
 * string, and joins that lobby through SteamGame.
 */
using UnityEngine;
using Steamworks;
using TMPro;

public class LobbyDataEntry : MonoBehaviour
{
    public CSteamID lobbyID;
    public string lobbyName;
    public TextMeshProUGUI lobbyNameText;

    public void SetLobbyData()
    {
        if(lobbyName == "")
        {
            lobbyNameText.text = "Empty";
        }
        else
        {
            lobbyNameText.text = lobbyName;
        }
    }

    public void JoinLobby()
    {
        SteamGame.instance.JoinGame(lobbyID);
    }
}
