/*
 * Drives one row of the save list. Init stores the save and its menu and shows the save's name and
 * progress, Load makes it the current save and starts play, and Delete hands the row back to the
 * menu for removal.
 */
using UnityEngine;
using UnityEngine.UI;
public class UISaveElement : MonoBehaviour
{
    PlayerSave.Save m_save;
    LoadSaveMenu m_saveMenu;

    [SerializeField]
    Text m_nameText;

    [SerializeField]
    Text m_progressionText;

    public void Init(PlayerSave.Save save, LoadSaveMenu saveMenu)
    {
        m_save = save;
        m_saveMenu = saveMenu;

        // Counts quiz high scores of 4 or more against the entry count minus two; scores {5, 3, 4}
        // give "2 / 1".
        int j = 0;
        foreach (int i in save.quizzHightScore.Values)
        {
            if(i >= 4)
            {
                j++;
            }
        }

        m_nameText.text = save.name;
        m_progressionText.text = j + " / " + (save.quizzHightScore.Count -2);
    }

    public void Load()
    {
        PlayerSave.Instance.LoadSave(m_save);
        m_saveMenu.PlayGame();
    }

    public void Delete()
    {
        m_saveMenu.DeleteSave(this);
    }

    public PlayerSave.Save GetSave()
    {
        return m_save;
    }
}
