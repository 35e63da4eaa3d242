/*
 * Spawns a networked cube at an offset from this object, with random rotation, when a
 * "Player"-tagged collider enters its trigger, replacing the previous cube. If withAuthority is
 * set, the client with authority asks the server through a command; otherwise the server spawns
 * the cube directly.
 */
using UnityEngine;

using Mirror;

public class SpawnCube : NetworkBehaviour
{
    public Vector3 spawnPosition;
    public GameObject prefab;
    public bool withAuthority;

    /// <summary>
    /// Last spawned cube, shared by both spawn paths, so each new spawn destroys the previous one.
    /// </summary>
    GameObject cube;

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log($"Tigger: {connectionToClient}");
        if (other.gameObject.tag == "Player")
        {
            if (withAuthority)
            {
                // Only the client with authority sends the command, so no other client's trigger
                // requests a spawn.
                if (hasAuthority)
                    CmdSpawnCube();
            }
            else if (isServer)
            {
                Debug.Log("Spawn cube");
                if (cube != null)
                    Destroy(cube);

                cube = Instantiate(prefab, transform.position + spawnPosition,
                    Random.rotation);

                // This spawns the object on the client
                NetworkServer.Spawn(cube);
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawWireCube(transform.position + spawnPosition, Vector3.one * 0.5f);
    }

    [Command]
    void CmdSpawnCube()
    {
        Debug.Log("Spawn cube");
        if (cube != null)
            Destroy(cube);

        cube = Instantiate(prefab, transform.position + spawnPosition,
            Random.rotation);

        // This spawns the object on the client
        NetworkServer.Spawn(cube);
    }
}
