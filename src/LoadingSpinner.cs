using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingSpinner : MonoBehaviour
{
    private static LoadingSpinner instance;

    [SerializeField]
    private GameObject spinner;

    /// <summary>
    /// The first instance persists across scenes and owns the sceneLoaded hook. Later copies
    /// destroy themselves.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            //If I am the first instance, make me the Singleton
            instance = this;
            DontDestroyOnLoad(gameObject);

            //Delegates that fires after a new scene is loaded.
            SceneManager.sceneLoaded += SceneManager_sceneLoaded;
        }
        else
        {
            //If a Singleton already exists and you find
            //another reference in scene, destroy it!
            if (instance != this)
                Destroy(gameObject);
        }
    }

    static void SceneManager_sceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        instance.spinner.SetActive(false);
    }

    /// <summary>
    /// Needs an instance already awake. The spinner stays shown until sceneLoaded fires.
    /// </summary>
    public static void LoadScene(string sceneName)
    {
        instance.spinner.SetActive(true);
        SceneManager.LoadSceneAsync(sceneName);
    }
}
