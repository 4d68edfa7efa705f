/*
 * Acts as a map marker. At start, when it is not a quiz marker and star index 2 of its area reads
 * below zero, it hides its diamond and gives its idle animation a random whole-number offset from
 * 0 to 7. A click opens the purchase popup while the lock is shown; otherwise it opens the area
 * popup, or for a quiz marker loads the scene directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class mapTransition : MonoBehaviour
{
    [SerializeField]
    bool quizzTest;
    [SerializeField]
    string sceneToGo;
    [SerializeField]
    string area;
    [SerializeField]
    private MapPopup popUp;
    [SerializeField]
    private Color cristalColor;
    [SerializeField]
    private GameObject diamondEnv;
    [SerializeField]
    private GameObject lockEnv;
    [SerializeField]
    private PurchaseUIManager purchaseManager;
    [SerializeField]
    private Animator idle;

    private void Start()
    {
        if (!quizzTest && PlayerSave.Instance.D_StarsGet(area, 2) < 0)
        {
            diamondEnv.SetActive(false);
            idle.SetFloat("offset", Random.Range(0,8));
        }
    }

    private void OnMouseUp()
    {
        if(lockEnv != null && lockEnv.activeSelf)
        {
            purchaseManager.OpenPurchasePopUp();
        }
        else if (!UiInventoryButtons.menuOpen && !quizzTest)
        {
            // Stores the target scene in a static field, where GoToAnEnv reads it.
            UiInventoryButtons.sceneToGo = sceneToGo;
            popUp.Open(area, cristalColor);
        }
        else if (!UiInventoryButtons.menuOpen)
        {
            PlayerSave.Instance.LastGame = PlayerSave.LastGameType.NoMiniGame;
            PlayerSave.Instance.SaveDatas();
            LoadingSpinner.LoadScene(sceneToGo);
        }
    }

    public void UnlockZone(bool value)
    {
        if(lockEnv != null)
        {
            lockEnv.SetActive(!value);
        }
    }
}
