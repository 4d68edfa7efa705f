/*
 * Sets the main menu's starting button layout on Awake: Play and Quit are shown, and New Game and
 * Load Game are hidden.
 */
using UnityEngine;

public class MainMenu : MonoBehaviour
{
    [SerializeField] private GameObject m_playButton;
    [SerializeField] private GameObject m_newGameButton;
    [SerializeField] private GameObject m_loadGameButton;
    [SerializeField] private GameObject m_quitButton;

    private void Awake()
    {
        m_playButton.SetActive(true);
        m_newGameButton.SetActive(false);
        m_loadGameButton.SetActive(false);
        m_quitButton.SetActive(true);
    }
}
