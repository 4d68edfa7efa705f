/*
 * Unlocks the game through PurchaseUIManager only when the typed answer exactly matches a fixed
 * text.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConfirmBuyGamePopup : MonoBehaviour
{
    [SerializeField] private PurchaseUIManager purcharseUIManager;
    [SerializeField] private InputField result;

    public void CheckAnswer()
    {
        // An exact string comparison: surrounding spaces or any other text fail, and a failure
        // does nothing.
        if(result.text == "74")
        {
            purcharseUIManager.PurchaseUnlockGame();
        }
    }
}
