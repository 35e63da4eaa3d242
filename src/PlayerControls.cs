/*
 * Five keyboard and mouse actions, bound to WASD, space, mouse movement and left shift, are
 * switched on or off together through All, which builds a new array from the current fields on
 * every read. Horizontal and both mouse axes pass each value straight through, while Jump and
 * Sprint are buttons.
 */
using UnityEngine.InputSystem;

public class PlayerControls
{
    public GroundMovementActions GroundMovement = new GroundMovementActions();

    public void Enable()
    {
        foreach(InputAction action in GroundMovement.All)
        {
            action.Enable();
        }
    }

    public void Disable()
    {
        foreach(InputAction action in GroundMovement.All)
        {
            action.Disable();
        }
    }

    public class GroundMovementActions
    {
        public InputAction Horizontal = new InputAction("Horizontal", InputActionType.PassThrough, "<Keyboard>/wasd");
        public InputAction Jump = new InputAction("Jump", InputActionType.Button, "<Keyboard>/space");
        public InputAction MouseX = new InputAction("MouseX", InputActionType.PassThrough, "<Mouse>/delta/x");
        public InputAction MouseY = new InputAction("MouseY", InputActionType.PassThrough, "<Mouse>/delta/y");
        public InputAction Sprint = new InputAction("Sprint", InputActionType.Button, "<Keyboard>/leftShift");

        public InputAction[] All => new[] { Horizontal, Jump, MouseX, MouseY, Sprint };
    }
}
