/*
 * Shows or hides the in-game menu, freeing the cursor while it is open and locking it when closed.
 * isMenuVisible is also read by player movement to pause horizontal movement and jumps.
 */
using UnityEngine;

public class UIController : MonoBehaviour
{
    public bool isMenuVisible;

    public GameObject gameMenu;

    private void Start()
    {
        gameMenu.SetActive(false);
    }

    public void ToggleMenu()
    {
        isMenuVisible = !isMenuVisible;
        gameMenu.SetActive(isMenuVisible);
        Cursor.visible = isMenuVisible;
        Cursor.lockState = isMenuVisible? CursorLockMode.None : CursorLockMode.Locked;
    }
    public void ToggleMenu(bool visibility)
    {
        isMenuVisible = visibility;
        gameMenu.SetActive(isMenuVisible);
        Cursor.visible = isMenuVisible;
        Cursor.lockState = isMenuVisible? CursorLockMode.None : CursorLockMode.Locked;
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
