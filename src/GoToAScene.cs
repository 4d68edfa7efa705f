using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the tropical forest scene from its frame update.
/// </summary>
public class GoToAScene : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        SceneManager.LoadScene("env_tropical_forest");
    }
}
