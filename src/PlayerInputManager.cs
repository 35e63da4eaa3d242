/*
 * Reads the player's input actions and forwards them to movement and camera. Move and mouse
 * callbacks only store the latest values, while jump and sprint call the movement handlers
 * directly. Update then pushes the stored values each frame, but only on the object this client
 * has authority over.
 */
using UnityEngine;
using Mirror;

public class PlayerInputManager : NetworkBehaviour
{
    private PlayerControls controls;

    private PlayerControls.GroundMovementActions groundMovement;

    private PlayerMovementController movement;
    private PlayerCameraController cameraController;

    private Vector2 horizontalInput;
    private Vector2 mouseInput;

    private void Awake()
    {
        movement = GetComponent<PlayerMovementController>();
        cameraController = GetComponent<PlayerCameraController>();

        // Created in Awake because OnEnable, which runs right after, enables these controls.
        controls = new PlayerControls();

        groundMovement = controls.GroundMovement;

        //Bind Actions
        groundMovement.Horizontal
            .performed += ctx => horizontalInput = ctx.ReadValue<Vector2>();

        groundMovement.Jump
            .performed += _ => movement.OnJumpPressed();
        
        groundMovement.MouseX
            .performed += ctx => mouseInput.x = ctx.ReadValue<float>();

        groundMovement.MouseY
            .performed += ctx => mouseInput.y = ctx.ReadValue<float>();
        
        // Sprint is held: started switches to sprint speed and canceled switches back to walk
        // speed.
        groundMovement.Sprint
            .started += _ => movement.OnSprint(true);

        groundMovement.Sprint
            .canceled += _ => movement.OnSprint(false);
    }

    private void OnEnable()
    {
        controls.Enable();
    }

    private void OnDisable()
    {
        controls.Disable();
    }

    private void Update()
    {
        if(hasAuthority)
        {
            movement.ReceiveInput(horizontalInput);
            cameraController.ReceiveInput(mouseInput);
        }        
    }
}
