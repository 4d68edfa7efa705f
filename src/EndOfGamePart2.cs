/*
 * Offers two callable actions: loading the scene named in myScene through LoadingSpinner, and
 * firing the camera animator's "Show" trigger.
 */
using UnityEngine;

public class EndOfGamePart2 : MonoBehaviour
{
    [SerializeField]
    private Animator m_cameraAnimator;
    [SerializeField]
    private string myScene;

    public void goToScene()
    {
        LoadingSpinner.LoadScene(myScene);
    }
    public void LaunchCameraAnimation()
    {
        m_cameraAnimator.SetTrigger("Show");
    }

}
