// Stand-in for Mirror, in process: the host runs commands in place; a client's connection gets no answer.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mirror;

/// <summary>
/// Does nothing in this stub: fields keep local values and hooks are never called, whereas Mirror's
/// weaver syncs them and calls the hook.
/// </summary>
public class SyncVarAttribute : Attribute { public string hook; }
public class CommandAttribute : Attribute { }

public class NetworkConnectionToClient { public int connectionId; }

public class NetworkBehaviour : MonoBehaviour
{
    public bool isServer, isClient, hasAuthority;
    public NetworkConnectionToClient connectionToClient;
    public virtual void OnStartClient() { }
    public virtual void OnStopClient() { }
    public virtual void OnStartAuthority() { }
}

public static class NetworkServer
{
    public static bool active { get; internal set; }
    public static readonly List<GameObject> spawned = new();
    public static void Shutdown() { active = false; spawned.Clear(); }
    public static void AddPlayerForConnection(NetworkConnectionToClient conn, GameObject player) => Spawn(player, conn);

    public static void Spawn(GameObject obj, NetworkConnectionToClient ownerConnection = null)
    {
        if (!active) { Debug.Log($"Warning: {obj.name} not spawned, no server is active"); return; }
        if (!spawned.Contains(obj)) spawned.Add(obj);
        var behaviours = obj.components.OfType<NetworkBehaviour>().ToList();
        foreach (var b in behaviours) (b.isServer, b.isClient, b.hasAuthority, b.connectionToClient) = (true, true, ownerConnection != null, ownerConnection);
        behaviours.ForEach(b => b.OnStartClient());
        behaviours.ForEach(b => { if (b.hasAuthority) b.OnStartAuthority(); });
    }
}

public class NetworkManager : MonoBehaviour
{
    public static NetworkManager singleton;
    public int maxConnections = 100;
    public string networkAddress = "localhost";
    public GameObject playerPrefab;
    public virtual void Awake() => singleton = this;
    /// <summary>
    /// Only logs in this stub; Mirror's StartClient opens a connection to networkAddress.
    /// </summary>
    public void StartClient() => Debug.Log($"Client connecting to {networkAddress}");
    public virtual void OnServerAddPlayer(NetworkConnectionToClient conn) { }
    public virtual void OnApplicationQuit() { if (NetworkServer.active) StopHost(); }

    public void StartHost()
    {
        NetworkServer.active = true;
        foreach (var b in FindObjectsOfType<NetworkBehaviour>()) NetworkServer.Spawn(b.gameObject);
        OnServerAddPlayer(new NetworkConnectionToClient());
    }

    public void StopHost()
    {
        foreach (var b in NetworkServer.spawned.Where(g => g != null).SelectMany(g => g.components.OfType<NetworkBehaviour>()).ToList()) b.OnStopClient();
        NetworkServer.Shutdown();
    }
}
