/*
 * Hides the owner's own model, and turns off the cameras of other players' objects on this client.
 */
using UnityEngine;
using Mirror;

public class VisualManager : NetworkBehaviour
{
    public GameObject model;
    public GameObject playerCamera;

    private void Start()
    {
        if(hasAuthority)
        {
            model.SetActive(false);
        }
        else
        {
            playerCamera.SetActive(false);
        }
    }

}
