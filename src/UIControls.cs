/*
 * Holds a single button action on Escape for the game menu and switches it on or off.
 */
using UnityEngine.InputSystem;

public class UIControls
{
    public UIActions UI = new UIActions();

    public void Enable()
    {
        UI.GameMenu.Enable();
    }

    public void Disable()
    {
        UI.GameMenu.Disable();
    }

    public class UIActions
    {
        public InputAction GameMenu = new InputAction("GameMenu", InputActionType.Button, "<Keyboard>/escape");
    }
}
