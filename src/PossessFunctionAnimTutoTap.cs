/*
 * Exposes two parameterless methods: one asks the tutorial manager to pick the next target, and
 * the other loads the scene named by myNextScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PossessFunctionAnimTutoTap : MonoBehaviour
{
    [SerializeField]
    private TapTutorielManager tapTutoriel;
    [SerializeField]
    private string myNextScene;



    public void changeTabletteSprite()
    {
        tapTutoriel.chooseTheNextColor();
    }
    public void changeScene()
    {
        SceneManager.LoadScene(myNextScene);
    }
}
