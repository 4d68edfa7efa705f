/*
 * Drives the unlock-game purchase UI. It subscribes to the IAP manager's initialize and purchase
 * events and shows the store price once initialization succeeds. A successful unlock purchase
 * stores the flag, replaces the popups with a thank-you popup, and unlocks every listed zone.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class PurchaseUIManager : MonoBehaviour
{
    public const string UNLOCK_GAME = "com.lorneza.educonservation.unlockgame";

    private bool gameUnlocked;

    [SerializeField]
    private mapTransition[] unlockableZones;

    [SerializeField]
    private GameObject purchasePopup;

    [SerializeField]
    private GameObject purchaseQuestionPopup;

    [SerializeField]
    private GameObject thankYouPopup;

    [SerializeField]
    private Text priceText;


    // Start is called before the first frame update
    void Start()
    {
        gameUnlocked = true;
        IAPManager.Instance.onInitilize.AddListener(IAPInitilized);
        IAPManager.Instance.onPurchaseDone.AddListener(PurchaseDone);
        if (gameUnlocked)
        {
            UnlockZones();
        }
        else
        {
            if(PlayerSave.Instance.diamondsGet("jungle"))
                OpenPurchasePopUp();
        }
    }

    void IAPInitilized(bool initilized)
    {
        if (initilized)
        {
            priceText.text = IAPManager.Instance.GetProductPrice(UNLOCK_GAME);
        }
    }

    /// <summary>
    /// A failed purchase returns right after logging; only the UNLOCK_GAME id has a case, so any
    /// other product id is ignored.
    /// </summary>
    void PurchaseDone(string productId, bool succes)
    {
        Debug.Log("PurchaseDone : " + productId + ", " + succes);
        if (!succes)
            return;

        switch (productId)
        {
            case UNLOCK_GAME:
                gameUnlocked = true;
                // The flag is saved before the UI changes so that the unlock persists.
                SPrefs.SetBool("GameUnlocked", true);
                SPrefs.Save();
                purchasePopup.SetActive(false);
                purchaseQuestionPopup.SetActive(false);
                thankYouPopup.SetActive(true);
                UnlockZones();
                break;
        }
    }

    void UnlockZones()
    {
        // Passing true hides each zone's lock object, where the zone has one.
        for (int i = 0; i < unlockableZones.Length; i++)
        {
            unlockableZones[i].UnlockZone(true);
        }
    }

    public void PurchaseUnlockGame()
    {
        IAPManager.BuyProductID(UNLOCK_GAME);
    }

    public void OpenPurchasePopUp()
    {
        purchasePopup.SetActive(true);
    }
}
