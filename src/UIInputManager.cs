/*
 * Binds the UI GameMenu action to toggling the UIController on the same object; the controls are
 * built in Awake so OnEnable can enable them.
 */
using UnityEngine;

public class UIInputManager : MonoBehaviour
{
    private UIControls controls;
    private UIControls.UIActions uiActions;
    private UIController uiController;

    private void Awake()
    {
        uiController = GetComponent<UIController>();

        controls = new UIControls();
        uiActions = controls.UI;

        uiActions.GameMenu
            .performed += _ => uiController.ToggleMenu();

    }

    private void OnEnable()
    {
        controls.Enable();
    }

    private void OnDisable()
    {
        controls.Disable();
    }
}
