/*
 * Drives the main menu: switches between the main, host and join panels, gathers the host settings
 * (name, player count, friends-only) from UI callbacks, and passes them to SteamGame.HostGame. The
 * player count is kept in step between a slider and a text field and copied to the network
 * manager's maxConnections on each change.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Mirror;

public class MenuController : MonoBehaviour
{
    [Space (20)]
    public string gameName = "";
    public int maxPlayers = 5;
    public bool friendsOnly = true;

    [Header("Menus")]
    public GameObject mainMenu;
    public GameObject hostMenu;
    public GameObject joinMenu;

    [Header("Components")]
    public TMP_InputField gameNameInput;
    public Slider maxPlayersSlider;
    public TMP_InputField maxPlayersInput;
    public Toggle friendsOnlyToggle;

    //References
    private int playersLimit = 28;
    private bool sliderChanging;
    private CustomNetworkManager manager;
    /// <summary>
    /// Looks up the network manager on first use and caches it; if the singleton is not a
    /// CustomNetworkManager, the cast yields null and the lookup repeats next time.
    /// </summary>
    private CustomNetworkManager Manager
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

    private void Start()
    {
        hostMenu.SetActive(false);
        joinMenu.SetActive(false);
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }

    public void MainMenu()
    {
        mainMenu.SetActive(true);
        hostMenu.SetActive(false);
        joinMenu.SetActive(false);
    }

    public void HostMenu()
    {
        mainMenu.SetActive(false);
        hostMenu.SetActive(true);
    }

    public void JoinMenu()
    {
        mainMenu.SetActive(false);
        joinMenu.SetActive(true);
        GamesListManager.instance.GetListOfGames();
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void OnChangeGameName()
    {
        gameName = gameNameInput.text;
    }

    public void OnMaxPLayersSliderChange()
    {
        sliderChanging = true;
        // Maps the slider value to 2 plus a truncated share of playersLimit: a value of 0.5 gives
        // (int)14 + 2 = 16.
        var playersInput = (int)(maxPlayersSlider.value * playersLimit) + 2;

        // Setting the text can raise the field's change event; sliderChanging makes
        // OnMaxPLayersTextChange ignore that echo.
        maxPlayersInput.text = playersInput.ToString();
        maxPlayers = playersInput;
        sliderChanging = false;
        Manager.maxConnections = maxPlayers;
    }

    public void OnMaxPLayersTextChange()
    {
        if(!sliderChanging)
        {
            // Text that is not a whole number, such as empty text, is skipped.
            if (!int.TryParse(maxPlayersInput.text, out var playersInput)) return;
            // Inverse of the slider mapping: typing 16 gives (16 - 2) / 28 = 0.5, and
            // SetValueWithoutNotify keeps the slider callback from firing back.
            var newValue = (float)(playersInput - 2) / playersLimit;

            maxPlayersSlider.SetValueWithoutNotify(newValue);
            maxPlayers = playersInput;
            Manager.maxConnections = maxPlayers;
        }
    }

    public void OnCheckFriendsOnly()
    {
        friendsOnly = friendsOnlyToggle.isOn;
    }

    public void HostGame()
    {
        SteamGame.instance.HostGame(gameName, maxPlayers, friendsOnly);
    }

}
