/*
 * Keeps the join menu's scrollable list of lobby entries. GetListOfGames only asks SteamGame for
 * lobbies; DisplayGames is then called with the found IDs and one lobby's data update, and adds an
 * entry for that lobby alone. Each created entry is kept in listOfGames so DestroyGames can remove
 * them all.
 */
using System.Collections.Generic;
using UnityEngine;
using Steamworks;

public class GamesListManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; a later instance leaves it unchanged.
    /// </summary>
    public static GamesListManager instance;

    public GameObject joinGameDataItemPrefab;
    public GameObject joinListContent;

    public List<GameObject> listOfGames = new List<GameObject>();

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }

    public void GetListOfGames()
    {
        SteamGame.instance.GetLobbiesList();
    }

    public void DisplayGames(List<CSteamID> gameIds, LobbyDataUpdate_t result)
    {
        for(int i = 0; i < gameIds.Count; i++)
        {
            if(gameIds[i].m_SteamID == result.m_ulSteamIDLobby)
            {
                GameObject createdItem = Instantiate(joinGameDataItemPrefab);

                createdItem.GetComponent<LobbyDataEntry>().lobbyID = gameIds[i];

                createdItem.GetComponent<LobbyDataEntry>().lobbyName = SteamMatchmaking.GetLobbyData(gameIds[i], "name");

                createdItem.GetComponent<LobbyDataEntry>().SetLobbyData();

                //child of the scroll view to scroll thru list
                createdItem.transform.SetParent(joinListContent.transform);
                // Reparenting keeps the world scale, which can change the local scale under the
                // canvas, so resetting it keeps the prefab's size.
                createdItem.transform.localScale = Vector3.one;
            
                //Add created item into the List
                listOfGames.Add(createdItem);
            }
        }
    }

    public void DestroyGames()
    {
        //Clear List
        foreach(GameObject game in listOfGames)
        {
            Destroy(game);
        }

        listOfGames.Clear();
    }
}
