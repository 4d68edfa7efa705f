/*
 * Button handlers that forward to the assigned UiInventoryButtons: toggle the menu, go to the map
 * scene, toggle settings, or go to the main screen.
 */
using UnityEngine;

public class PauseMenuScript : MonoBehaviour
{
    public UiInventoryButtons buttonsScripts;

    public void Return()
    {
        buttonsScripts.MenuOpenning();
    }

    public void GoToMap()
    {
        buttonsScripts.QuitToMain();
    }

    public void OpenSettings()
    {
        buttonsScripts.OpenTheParameters();
    }

    public void GoToMainMenu()
    {
        buttonsScripts.QuitToMainScreen();
    }
}
