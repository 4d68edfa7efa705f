/*
 * Marks its game object to survive scene loads once Start runs.
 */
using UnityEngine;

public class noDestroy : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }
}
