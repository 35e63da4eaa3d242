// The start, doing Unity's part: builds the scene, runs frames, turns typed lines into input, prints.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using static UnityEngine.InputSystem.InputAction;
using UnityEngine.UI;
using TMPro;
using Mirror;
using Steamworks;

// The constructor already runs one frame, so every active behaviour has had Awake and Start before
// the first typed line is read.
var scene = new Scene();
// As in Unity, an exception is logged and the game goes on.
for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
    try { scene.Run(line); } catch (Exception e) { Console.WriteLine(e.GetBaseException().Message); }

/// <summary>
/// Holds the objects that later commands reach into, such as the authority pad that Run spawns once
/// hosting starts.
/// </summary>
public class Scene
{
    public MenuController menu;
    public CustomNetworkManager manager;
    GameObject prefabs, authorityPad;
    GameController gameUI;
    UIController ui;

    /// <summary>
    /// Parents before placing, so x, y and z are local to the parent, or world coordinates when
    /// parent is null.
    /// </summary>
    static GameObject Make(string name, Component parent = null, float x = 0, float y = 0, float z = 0)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent?.transform);
        g.transform.localPosition = new Vector3(x, y, z);
        return g;
    }

    static T Add<T>(string name, Component parent = null) where T : Component, new() => Make(name, parent).AddComponent<T>();

    /// <summary>
    /// Boxes are triggers unless trigger is false; only non-trigger boxes are solid to
    /// CharacterController.Move and Physics.CheckSphere.
    /// </summary>
    static GameObject Box(GameObject g, float x, float y, float z, bool trigger = true)
    {
        var box = g.AddComponent<Collider>();
        (box.size, box.isTrigger) = (new Vector3(x, y, z), trigger);
        return g;
    }

    /// <summary>
    /// A 2 by 0.2 by 2 trigger at (x, 0.15, 0), spanning y 0.05 to 0.25; each pad gets its own Cube
    /// prefab under the inactive root.
    /// </summary>
    GameObject Pad(float x, bool withAuthority)
    {
        var pad = Box(Make("SpawnPad", null, x, 0.15f), 2, 0.2f, 2).AddComponent<SpawnCube>();
        (pad.prefab, pad.spawnPosition, pad.withAuthority) = (Make("Cube", prefabs.transform), new Vector3(0, 2, 0), withAuthority);
        return pad.gameObject;
    }

    // A fresh scene up to its first frame; prefabs sit under an inactive root.
    public Scene()
    {
        // Reset destroys every root object, Shutdown empties the spawn list and Init drops Steam
        // callbacks and lobbies, so a new Scene starts from nothing.
        Engine.Reset();
        NetworkServer.Shutdown();
        SteamAPI.Init();
        (RenderSettings.fogColor, RenderSettings.fogDensity) = (new Color(0.5f, 0.5f, 0.5f), 0.02f);
        (prefabs = Make("Prefabs")).SetActive(false);

        menu = Add<MenuController>("Menu");
        var host = (menu.hostMenu = Make("HostMenu", menu)).transform;
        (menu.mainMenu, menu.joinMenu) = (Make("MainMenu", menu), Make("JoinMenu", menu));
        (menu.gameNameInput, menu.maxPlayersSlider) = (Add<TMP_InputField>("GameName", host), Add<Slider>("MaxPlayersSlider", host));
        (menu.maxPlayersInput, menu.friendsOnlyToggle) = (Add<TMP_InputField>("MaxPlayers", host), Add<Toggle>("FriendsOnly", host));
        (menu.maxPlayersSlider.value, menu.maxPlayersInput.text, menu.friendsOnlyToggle.isOn) = (3f / 28, "5", true);
        // Listeners are added only after the starting values are set, so those assignments reach
        // no menu handler; later typing, sliding and toggling do.
        menu.gameNameInput.onValueChanged.AddListener(_ => menu.OnChangeGameName());
        menu.maxPlayersSlider.onValueChanged.AddListener(_ => menu.OnMaxPLayersSliderChange());
        menu.maxPlayersInput.onValueChanged.AddListener(_ => menu.OnMaxPLayersTextChange());
        menu.friendsOnlyToggle.onValueChanged.AddListener(_ => menu.OnCheckFriendsOnly());
        var games = menu.gameObject.AddComponent<GamesListManager>();
        games.joinListContent = Make("Content", menu.joinMenu.transform);
        var entry = Add<LobbyDataEntry>("LobbyEntry", prefabs.transform);
        (entry.lobbyNameText, games.joinGameDataItemPrefab) = (Add<TextMeshProUGUI>("Name", entry), entry.gameObject);

        manager = Add<CustomNetworkManager>("NetworkManager");
        // SteamGame.Start takes its NetworkManager with GetComponent, so it must share this object
        // with the manager.
        manager.gameObject.AddComponent<SteamGame>();
        gameUI = Add<GameController>("GameUI");
        (gameUI.gameNameText, gameUI.playerListText) = (Add<TextMeshProUGUI>("GameName", gameUI), Add<TextMeshProUGUI>("PlayerList", gameUI));
        ui = Add<UIController>("Canvas");
        ui.gameMenu = Make("GameMenu", ui);
        ui.gameObject.AddComponent<UIInputManager>();

        // Solid, on layer 8, which the player's groundMask of 1 << 8 selects; centered at y -0.5
        // with height 1, its top is at y 0.
        Box(Make("Ground", null, 0, -0.5f), 100, 1, 100, false).layer = 8;
        // A trigger 10 by 4 by 10 centered at (0, 1, 11): it spans x -5 to 5, y -1 to 3 and z 6 to
        // 16.
        Box(Make("Water", null, 0, 1, 11), 10, 4, 10).tag = "Water";
        Pad(4, false);
        authorityPad = Pad(-4, true);

        // The prefab stays asleep under the inactive root; Instantiate gives clones no parent, so
        // they are active and wake at once.
        var player = manager.playerPrefab = Make("Player", prefabs.transform);
        player.tag = "Player";
        player.AddComponent<CharacterController>();
        player.AddComponent<PlayerObjectController>();
        // groundMask is non-public, so it is set by reflection; renaming the field makes GetField
        // return null and this line throw.
        typeof(PlayerMovementController).GetField("groundMask", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(player.AddComponent<PlayerMovementController>(), new LayerMask { value = 1 << 8 });
        var look = player.AddComponent<PlayerCameraController>();
        player.AddComponent<PlayerInputManager>();
        var visuals = player.AddComponent<VisualManager>();
        (visuals.model, visuals.playerCamera) = (Make("Model", player.transform), Box(Make("Camera", player.transform, 0, 1.6f), 0.2f, 0.2f, 0.2f));
        look.playerCamera = visuals.playerCamera.transform;
        visuals.playerCamera.AddComponent<WaterCamera>().underWaterFogDensity = 0.1f;
        Engine.Frame();
    }

    // One typed line, then one frame.
    public void Run(string line)
    {
        // F parses the i-th word and throws on a missing or non-numeric word; the loop in the
        // top-level code prints the message and goes on.
        var w = line.Split(' ');
        float F(int i) => float.Parse(w[i]);
        // Words after the command, or after two words for type: 'type name My Game' gives 'My
        // Game'.
        var text = string.Join(" ", w.Skip(w[0] == "type" ? 2 : 1));
        switch (w[0])
        {
            // Any other word, not only quit, falls to ui.QuitGame; the cast to Action gives the
            // switch expression its type.
            case "click": (w[1] switch { "host" => menu.HostMenu, "join" => menu.JoinMenu, "exit" => menu.ExitGame, "back" => menu.MainMenu, "start" => menu.HostGame, _ => (Action)ui.QuitGame })(); break;
            // Entries count from 1: 'entry 1' joins listOfGames[0].
            case "entry": GamesListManager.instance.listOfGames[(int)F(1) - 1].GetComponent<LobbyDataEntry>().JoinLobby(); break;
            case "type": (w[1] == "name" ? menu.gameNameInput : menu.maxPlayersInput).text = text; break;
            case "slide": menu.maxPlayersSlider.value = F(1); break;
            case "toggle": menu.friendsOnlyToggle.isOn = !menu.friendsOnlyToggle.isOn; break;
            case "lobby": SteamMatchmaking.HostOtherLobby(text); break;
            case "move": Feed("<Keyboard>/wasd", new Vector2(F(1), F(2))); break;
            // 'wait n' runs n - 1 frames here and the frame after the switch makes n; 'wait 1' or
            // less adds none.
            case "wait": for (int i = 1; i < F(1); i++) Engine.Frame(); break;
            case "look": Console.WriteLine(Screen()); break;
            case "key":
                // With no third word the key is pressed and released in one frame; 'down' or 'up'
                // alone lets a key stay held across lines.
                if (w.Length < 3 || w[2] == "down") Feed("<Keyboard>/" + w[1], 1f);
                if (w.Length < 3 || w[2] == "up") Feed("<Keyboard>/" + w[1], 0f);
                break;
            case "mouse":
                Feed("<Mouse>/delta/x", F(1));
                Feed("<Mouse>/delta/y", F(2));
                break;
        }
        // The host's client holds authority over this pad.
        if (line == "click start" && NetworkServer.active) NetworkServer.Spawn(authorityPad, new NetworkConnectionToClient());
        Engine.Frame();
        // A mouse delta lasts one frame.
        Feed("<Mouse>/delta/x", 0f);
        Feed("<Mouse>/delta/y", 0f);
    }

    public string Screen()
    {
        var player = gameUI.localPlayerObject?.transform;
        // Forward y is minus the sine of the camera's x angle, so an x angle of 30 gives forward y
        // -0.5 and tilt 30, looking down.
        var tilt = player == null ? 0 : Math.Asin(-player.GetComponent<PlayerCameraController>().playerCamera.forward.y) * 180 / Math.PI;
        return string.Join("\n",
            "pages: " + string.Join(", ", new[] { menu.mainMenu, menu.hostMenu, menu.joinMenu, ui.gameMenu }.Where(g => g.activeSelf).Select(g => g.name)),
            $"host: name '{menu.gameNameInput.text}', players '{menu.maxPlayersInput.text}', slider {menu.maxPlayersSlider.value:F2}, friends only {menu.friendsOnlyToggle.isOn}",
            "games: " + string.Join(" | ", GamesListManager.instance.listOfGames.Select(g => g.GetComponent<LobbyDataEntry>().lobbyNameText.text)),
            $"game: '{gameUI.gameNameText.text}', players: {gameUI.playerListText.text.Trim().Replace("\n", "; ")}",
            player == null ? "no player" : $"player at {player.position}, facing {player.forward}, tilt {tilt + 0:F0}",
            $"cursor: {(Cursor.visible ? "visible" : "hidden")}, {Cursor.lockState}; fog: {RenderSettings.fogColor}, density {RenderSettings.fogDensity}",
            "cubes: " + string.Join(" ", NetworkServer.spawned.Where(g => g != null && g.name == "Cube(Clone)").Select(g => g.transform.position)));
    }
}
