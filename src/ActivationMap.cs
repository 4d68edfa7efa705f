/*
 * Shows the halos object and enables the map transition only when the saved diamond count is ten
 * or more; otherwise it hides and disables both.
 */
using UnityEngine;

public class ActivationMap : MonoBehaviour
{
    [SerializeField]
    private GameObject halos;
    [SerializeField]
    private mapTransition transition;
    // Start is called before the first frame update
    void Start()
    {
        if(PlayerSave.Instance.diamondsGet() >= 10)
        {
            Activate(true);
        }
        else
        {
            Activate(false);
        }
    }

    private void Activate(bool value)
    {
        halos.SetActive(value);
        transition.enabled = value;
    }
}
