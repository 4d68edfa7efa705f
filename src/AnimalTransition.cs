/*
 * Each frame, this toggles an animal's sprite and speech bubble against a dialogue UI and
 * portrait, depending on whether a dialogue or choice is open. The "ruins" and "ruins_2" areas get
 * special handling. A press and release on the object's box collider counts as a tap when the
 * pointer moved under 40 pixels. A tap starts the keyed dialogue through the DialogueArea, passes
 * it the scene name, records the animal as spoken to and saves. The static flags in DialogManager
 * and UiInventoryButtons gate both the display and the tap.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AnimalTransition : MonoBehaviour
{
    public string sceneName;
    public DialogueArea manager;
    [SerializeField]
    private string KeyDialog;
    public string animalSpoke; // le nom de l'animal de la key dialogue
    [SerializeField]
    private string areaOfTheAnimal;
    [SerializeField]
    private GameObject animalUi;
    [SerializeField]
    private GameObject perso;
    [SerializeField]
    private GameObject bubble_Speech;
    /// <summary>
    /// This is the screen position of the press; a z of -50 marks a press made while a dialogue,
    /// choice, inventory or menu was open, so the matching release is ignored.
    /// </summary>
    Vector3 posTouched;

    private void Update()
    {
        if (DialogManager.inChoice == false && DialogManager.inDialogue == false && areaOfTheAnimal != "ruins" && areaOfTheAnimal != "ruins_2")
        {
            if (manager.keyWanted.Contains(KeyDialog))
            {
                // A spoken value below zero is raised to 1; values of zero or more are left
                // unchanged.
                if(PlayerSave.Instance.SpokeDictionaryGet(areaOfTheAnimal, animalSpoke) < 0)
                    PlayerSave.Instance.SpokeDictionarySet(areaOfTheAnimal, animalSpoke, 1);
            }
            gameObject.GetComponent<Renderer>().enabled = true;
            bubble_Speech.SetActive(true);
            animalUi.SetActive(false);
            perso.SetActive(false);
        }
        else if (DialogManager.inChoice == false && DialogManager.inDialogue == false && areaOfTheAnimal == "ruins_2")
        {
            animalUi.SetActive(false);
            perso.SetActive(false);
        }
        else
        {
            // For "ruins" nothing in this method changes anything, whether or not a dialogue is
            // open.
            if (areaOfTheAnimal != "ruins" && areaOfTheAnimal !="ruins_2")
            {
                gameObject.GetComponent<Renderer>().enabled = false;
                bubble_Speech.SetActive(false);
                if (manager.keyWanted.Contains(KeyDialog))
                {
                    animalUi.SetActive(true);
                    perso.SetActive(true);
                }
            }
            // In "ruins_2" the UI and portrait are shown during any dialogue, whether or not the
            // key is wanted.
            if (areaOfTheAnimal == "ruins_2")
            {
                animalUi.SetActive(true);
                perso.SetActive(true);
            }
        }
    }
    void OnMouseDown()
    {
        if (DialogManager.inChoice == false && DialogManager.inDialogue == false && UiInventoryButtons.inventoryOpen == false && UiInventoryButtons.menuOpen == false)
        {
            posTouched = Input.mousePosition;
        }
        else
        {
            posTouched = new Vector3(0, 0, -50);
        }
    }
    void OnMouseUp()
    {
        RaycastHit hit;
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        // For example, a press at (100,200) and release at (120,230) are about 36 pixels apart, so
        // the tap counts; a release at (150,200) is 50 pixels away and is treated as a drag.
        if (posTouched.z != -50 && Vector3.Distance(posTouched, Input.mousePosition) < 40 && DialogManager.inChoice == false && DialogManager.inDialogue == false && UiInventoryButtons.inventoryOpen == false && UiInventoryButtons.menuOpen == false)
        {
            if (Physics.Raycast(ray, out hit))
            {
                // The first collider hit must be this object's box collider, so another collider
                // in front of it swallows the tap.
                if (hit.collider == GetComponent<BoxCollider>())
                {
                    // The destination scene is stored on the manager before the dialogue is
                    // started.
                    manager.nameSceneToGo = sceneName;
                    manager.Dialog(KeyDialog);
                    if(areaOfTheAnimal != "ruins" && areaOfTheAnimal != "ruins_2")
                    {
                        if(PlayerSave.Instance.SpokeDictionaryGet(areaOfTheAnimal, animalSpoke) < 0)
                            PlayerSave.Instance.SpokeDictionarySet(areaOfTheAnimal, animalSpoke, 1);
                    }
                    // The save runs after every accepted tap, including in ruins areas where no
                    // spoken entry is recorded.
                    PlayerSave.Instance.SaveDatas();
                }
            }
        }
    }
}
