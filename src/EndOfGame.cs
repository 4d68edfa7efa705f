/*
 * Shows the crystals object when ActivateCristals is called; nothing here hides it again.
 */
using UnityEngine;

public class EndOfGame : MonoBehaviour
{
    [SerializeField]
    private GameObject m_Cristals;
    public void ActivateCristals()
    {
        m_Cristals.SetActive(true);
    }

        
}
