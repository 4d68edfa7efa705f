/*
 * Handles the menu, inventory, settings and scene-change buttons, plus the Escape key. Its static
 * inventoryOpen and menuOpen flags are read by other scripts to block taps while a panel is open.
 * Panel toggles are refused during a dialogue or choice. QuitToPersonalize, QuitToMainScreen,
 * QuitToMain and GoToAnEnv store the area's camera position when a DialogueArea sits on the same
 * object, save, and then load through the loading spinner.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UiInventoryButtons : MonoBehaviour
{
    [SerializeField] protected AudioClip menuSound;
    [SerializeField] protected AudioClip inventorySound;
    [SerializeField] protected AudioSource source;

    [SerializeField] private GameObject inventory;
    [SerializeField] private GameObject menu;
    public static bool inventoryOpen = false;
    public static bool menuOpen = false;
    [SerializeField] private GameObject myParameters;
    [SerializeField] private GameObject quitPopup;
    [SerializeField] private GameObject Popup2;
    [SerializeField] private GameObject Popup3;
    [SerializeField]
    private MapPopup mapPopUp;

    public static string sceneToGo;

    private DialogueArea dialogueArea;
    // Start is called before the first frame update
    void Start()
    {
        if(GetComponent<DialogueArea>())
        {
            dialogueArea = GetComponent<DialogueArea>();
        }
        // Resets the static flags on each scene start, since static values survive scene loads.
        menuOpen = false;
        inventoryOpen = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // On the map scene, Escape closes the map popup first, then the settings panel, and
            // otherwise toggles the menu.
            if(SceneManager.GetActiveScene().name == "SceneMapPrincipale")
            {
                if (mapPopUp.gameObject.activeInHierarchy)
                {
                    mapPopUp.Close();
                }
                else if (myParameters.activeInHierarchy)
                {
                    OpenTheParameters();
                }
                else
                {
                    MenuOpenning();
                }
            }
            else
            {
                // In any other scene except the main screen and the Ruins tutorial, Escape closes
                // an open settings panel or else toggles the menu.
                if (SceneManager.GetActiveScene().name != "SceneMainScreen" && SceneManager.GetActiveScene().name != "env_Ruins_Tuto")
                {
                    if (myParameters != null && myParameters.activeInHierarchy)
                    {
                        OpenTheParameters();
                    }
                    else
                    {
                        MenuOpenning();
                    }
                }
                else if(SceneManager.GetActiveScene().name != "env_Ruins_Tuto")
                {
                    // On the main screen, Escape hides the two extra popups, then closes the quit
                    // popup, or closes settings, or opens the quit popup, in that order; the Ruins
                    // tutorial ignores Escape.
                    Popup2.SetActive(false);
                    Popup3.SetActive(false);
                    if (quitPopup.activeInHierarchy)
                    {
                        OpenQuitPopup(false);
                    }
                    else if(myParameters.activeInHierarchy)
                    {
                        OpenTheParameters();
                    }
                    else
                    {
                        OpenQuitPopup(true);
                    }
                    
                }
            }
        }
    }

    public void OpenQuitPopup(bool value)
    {
        quitPopup.SetActive(value);
    }

    public void OpenTheParameters()
    {
        if(!DialogManager.inChoice && !DialogManager.inDialogue && myParameters != null)
        {
            source.PlayOneShot(menuSound);
            // Toggles on activeSelf, so one call opens a closed panel and closes an open one;
            // Escape reuses it to close.
            myParameters.SetActive(!myParameters.activeSelf);
        }
    }

    public void InventoryOpenning()
    {
        // The inventory cannot open while the menu is open.
        if (!DialogManager.inChoice && !DialogManager.inDialogue && !menuOpen && inventory != null)
        {
            source.PlayOneShot(inventorySound);
            inventoryOpen = !inventoryOpen;
            inventory.SetActive(inventoryOpen);
        }
    }

    public void MenuOpenning()
    {
        if (!DialogManager.inChoice && !DialogManager.inDialogue && menu != null)
        {
            menuOpen = !menuOpen;
            menu.SetActive(menuOpen);
            // Toggling the menu also closes an open inventory, so these two methods never leave
            // both panels open.
            if (inventoryOpen)
            {
                inventoryOpen = false;
                inventory.SetActive(inventoryOpen);
            }
        }
    }

    public void PlayUIClickSounds()
    {
        source.PlayOneShot(menuSound);
    }

    public void quitTheGame()
    {
        Application.Quit();
    }

    public void QuitToPersonalize()
    {
        if(dialogueArea != null)
        {
            // Only the first camera position entry is stored, so cameraPositionInArea must not be
            // empty.
            PlayerSave.Instance.cameraPositionSet(dialogueArea.cameraPositionInArea[0].transform.position, dialogueArea.area);
        }
        // Records the current scene so that QuitApersonalize can return to it.
        PlayerSave.Instance.lastEnvSet(SceneManager.GetActiveScene().name);
        PlayerSave.Instance.SaveDatas();
        LoadingSpinner.LoadScene("SceneCloth");
    }
    public void QuitToMainScreen()
    {
        if (dialogueArea != null)
        {
            PlayerSave.Instance.cameraPositionSet(dialogueArea.cameraPositionInArea[0].transform.position, dialogueArea.area);
        }
        PlayerSave.Instance.SaveDatas();
        LoadingSpinner.LoadScene("SceneMainScreen");
    }
    public void QuitToMain()
    {
        if (dialogueArea != null)
        {
            PlayerSave.Instance.cameraPositionSet(dialogueArea.cameraPositionInArea[0].transform.position, dialogueArea.area);
        }
        PlayerSave.Instance.SaveDatas();
        LoadingSpinner.LoadScene("SceneMapPrincipale");
    }

    public void resetTheDialogues()
    {
        
    }

    public void GoToAnEnv()
    {
        if (dialogueArea != null)
        {
            PlayerSave.Instance.cameraPositionSet(dialogueArea.cameraPositionInArea[0].transform.position, dialogueArea.area);
        }
        PlayerSave.Instance.SaveDatas();
        LoadingSpinner.LoadScene(sceneToGo);
    }

    public void QuitApersonalize()
    {
        PlayerSave.Instance.SaveDatas();
        // Returns to the recorded scene, except that the main screen leads to the Ruins intro
        // instead; both loads bypass the spinner.
        if (PlayerSave.Instance.lastEnvGet() != "SceneMainScreen")
        {
            SceneManager.LoadScene(PlayerSave.Instance.lastEnvGet());
        }
        else
        {
            SceneManager.LoadScene("env_Ruins_intro");
        }
    }

    public void NewGame()
    {
        // Resets the save before going to personalization.
        PlayerSave.Instance.NewSave();
        QuitToPersonalize();
    }

    public void PlayFromMainScreen()
    {
        // Routes by tutorial step: 0 or below goes to personalization, 1 and 2 open the two
        // tutorial parts, and 3 or more goes to the map.
        if(PlayerSave.Instance.tutoStepGet() <= 0)
        {
            QuitToPersonalize();
        }
        else if (PlayerSave.Instance.tutoStepGet() == 1)
        {
            LoadingSpinner.LoadScene("env_Ruins_Tuto");
        }
        else if (PlayerSave.Instance.tutoStepGet() == 2)
        {
            LoadingSpinner.LoadScene("env_Ruins_TutoPart2");
        }
        else if (PlayerSave.Instance.tutoStepGet() >= 3)
        {
            QuitToMain();
        }
    }

    public void OnDestroy()
    {
        if(source != null)
        {
            // Stops any sound still playing from this source when the object is destroyed.
            source.Stop();
        }
    }

    public void menuOpenningAndChangeAnime()
    {
        MenuOpenning();
        // changeStep uses dialogueArea, which is only set when a DialogueArea sits on the same
        // object.
        changeStep();
    }

    public void changeStep()
    {
        dialogueArea.anAfterTheMap.SetTrigger("nextStep");
    }
}
