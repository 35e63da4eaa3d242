/*
 * Drives a scripted example scene through short text commands and checks what it reports, along
 * with engine, Mirror and Steam state. Each test issues commands through Play, which feeds the
 * scene one command at a time and then looks for expected fragments in the screen text. Later
 * checks in a test rely on the state left by earlier calls, so the order of calls within a test
 * matters.
 */
using UnityEngine;
using Mirror;
using Steamworks;
using Xunit;

// Each test types lines (split at ';') into a fresh example scene, then reads its screen.
public class GameTests
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so every test starts from a new Scene;
    /// assigning a new one mid-test starts a second, separate run.
    /// </summary>
    Scene scene = new Scene();

    void Play(string lines, params string[] shown)
    {
        // Trimming lets scripts put spaces after ';', and turns "lobby " into a bare "lobby"
        // command with no name.
        foreach (var line in lines.Split(';')) scene.Run(line.Trim());
        // Expected parts are checked only after every line has run. Contains does a substring
        // match, so a trailing "\n" pins the end of a screen line and rejects extra entries after
        // it.
        foreach (var part in shown) Assert.Contains(part, scene.Screen());
    }

    [Fact]
    public void MenuPages()
    {
        Play("wait 1", "pages: MainMenu\n", "cursor: visible, None");
        Play("click host", "pages: HostMenu\n");
        Play("click back; click join", "pages: JoinMenu\n");
        Play("click exit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void HostSettings()
    {
        // Both slider pairs here fit a range of 2 to 30 players: 2 + 0.5 × 28 = 16, and (9 − 2) /
        // 28 = 0.25.
        Play("click host; type name Friday; slide 0.5", "name 'Friday', players '16', slider 0.50");
        Assert.Equal(16, scene.manager.maxConnections);
        Play("type players 9; toggle friends", "players '9', slider 0.25, friends only False");
        Assert.Equal((9, 9, false), (scene.menu.maxPlayers, scene.manager.maxConnections, scene.menu.friendsOnly));
    }

    [Fact]
    public void HostGame()
    {
        Play("click host; type name Friday; click start", $"game: 'Friday', players: {SteamFriends.GetPersonaName()}\n");
        var (me, player) = (SteamUser.GetSteamID().m_SteamID, scene.manager.gamePlayers[0]);
        Assert.Equal((me + "", "localhost", 1, me), (SteamMatchmaking.GetLobbyData((CSteamID)SteamGame.instance.currentLobbyID, "HostAddress"), scene.manager.networkAddress, player.playeridNumber, player.playerSteamId));
    }

    [Fact]
    public void QuitEmptiesPlayerList()
    {
        Play("click host; click start; key escape; click quit", "players: \n");
    }

    [Fact]
    public void BrowseGames()
    {
        // The nameless "lobby" command is expected to be listed as "Empty".
        Play("lobby Alpha; lobby Beta; lobby ; click join; click back; click host; click start; click back; click join", "games: Alpha | Beta | Empty\n");
        scene = new Scene();
        Play("click host; toggle friends; click start; click back; click join", "games: Empty\n");
    }

    [Fact]
    public void JoinGame()
    {
        Play("lobby Alpha; lobby Beta; click join; entry 2");
        // "entry 2" selects lobbyIDs[1], so entries are counted from 1. Joining copies that
        // lobby's HostAddress without starting a server.
        Assert.Equal((SteamMatchmaking.GetLobbyData(SteamGame.instance.lobbyIDs[1], "HostAddress"), false), (scene.manager.networkAddress, NetworkServer.active));
    }

    [Fact]
    public void MoveSprintJumpAndFall()
    {
        // Walking covers 5 units in 60 waits; the sprint phase adds a further 14.23.
        Play("click host; click start; move 0 -1; wait 60", "player at (0.00, 0.00, -5.00)");
        Play("key leftShift down; wait 60; key leftShift up; wait 60", "player at (0.00, 0.00, -19.23)");
        // z drifts from −19.23 to −19.32 after input stops, and the player is 3.37 up, 26 waits
        // into the jump.
        Play("move 0 0; key space; wait 26", "player at (0.00, 3.37, -19.32)");
        Play("wait 40", "player at (0.00, 0.00, -19.32)");
        Object.Destroy(GameObject.Find("Ground"));
        // The prefix fixes only the integer part of y once the ground is gone.
        Play("wait 30", "player at (0.00, -4.");
    }

    [Fact]
    public void MouseLook()
    {
        Play("click host; click start; mouse -180 0; move 0 1; wait 60; mouse 0 50", "player at (-5.08, 0.00, 0.00), facing (-1.00, 0.00, 0.00), tilt -25");
        // Mouse 50 gave tilt −25, but 1000 stops at −85.
        Play("mouse 0 1000", "tilt -85");
    }

    [Fact]
    public void GameMenu()
    {
        // While the game menu is open, movement and jump input leave the player at the origin.
        Play("click host; click start; key escape; move 0 -1; key space; wait 30", "pages: HostMenu, GameMenu\n", "player at (0.00, 0.00, 0.00)", "cursor: visible, None");
        Play("key escape", "pages: HostMenu\n", "cursor: hidden, Locked");
        Play("key escape; click quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void OwnViewAndOnlyOwnedMoves()
    {
        Play("click host; click start");
        var other = Object.Instantiate(scene.manager.playerPrefab).GetComponent<VisualManager>();
        NetworkServer.Spawn(other.gameObject);
        // Turned 180 degrees and walking backward, the player moves 2.5 units along −x in 30
        // waits.
        Play("mouse 180 0; move 0 -1; wait 30", "player at (-2.50, 0.00, 0.00)");
        var own = scene.manager.gamePlayers[0].GetComponent<VisualManager>();
        Assert.Equal((false, true, true, false), (own.model.activeSelf, own.playerCamera.activeSelf, other.model.activeSelf, other.playerCamera.activeSelf));
        // The unowned copy keeps its spawn pose while the owned player moves.
        Assert.Equal("(0.00, 0.00, 0.00) (0.00, 0.00, 1.00)", $"{other.transform.position} {other.transform.forward}");
    }

    [Fact]
    public void WaterFog()
    {
        var normal = "fog: RGBA(0.50, 0.50, 0.50, 1.00), density 0.02";
        Play("click host; click start; move 1 0; wait 40", normal);
        Play("move 0 1; wait 55; key space; wait 12", "player at (3.42, 2.08, 5.67)");
        Play("wait 60", "fog: RGBA(0.22, 0.65, 0.77, 0.50), density 0.1");
        Play("move 0 -1; wait 120", normal);
    }

    [Fact]
    public void SpawnPads()
    {
        new GameObject("Crate").AddComponent<Collider>().transform.position = new Vector3(4, 0, 0);
        Object.Instantiate(scene.manager.playerPrefab, new Vector3(-4, 0, 0));
        Play("wait 1");
        // Neither a plain collider nor a player placed before any game starts produces a
        // Cube(Clone).
        Assert.Null(GameObject.Find("Cube(Clone)"));
        scene = new Scene();
        Play("click host; click start; move 1 0; wait 40; move -1 0; wait 60; move 1 0; wait 60; move -1 0; wait 150", "cubes: (4.00, 2.15, 0.00) (-4.00, 2.15, 0.00)");
    }
}
