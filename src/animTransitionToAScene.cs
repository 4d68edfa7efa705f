/*
 * Holds a scene name and a private method that loads that scene synchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class animTransitionToAScene : MonoBehaviour
{
    [SerializeField]
    private string myScene;

    private void goToScene()
    {
        SceneManager.LoadScene(myScene);
    }
    
}
