/*
 * Debug actions that change the shared PlayerSave: reset data, unlock all diamonds, unlock all
 * clothes, or advance the tutorial. Each action writes to disk immediately.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugMenu : MonoBehaviour
{
    public void ResetMySave()
    {
        PlayerSave.Instance.ResetDatas();
        PlayerSave.Instance.SaveDatas();
    }

    public void AcessToTheEnd()
    {
        PlayerSave.Instance.UnlockAllDiamonds();
        PlayerSave.Instance.SaveDatas();
    }

    public void UnlockCloth()
    {
        PlayerSave.Instance.UnlockAllCloth();
        PlayerSave.Instance.SaveDatas();
    }

    public void PassTutorial()
    {
        // Three separate step increments, so progress moves forward three tutorial steps from
        // wherever it currently stands.
        PlayerSave.Instance.tutoStepAdd();
        PlayerSave.Instance.tutoStepAdd();
        PlayerSave.Instance.tutoStepAdd();
        PlayerSave.Instance.SaveDatas();
    }
}
