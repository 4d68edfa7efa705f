/*
 * Lists the save slots and handles the two-step deletion of one of them. Every time the panel is
 * enabled, it destroys the existing rows under m_saveParent and creates one UISaveElement per
 * entry in PlayerSave.SaveList, passing itself to each row. A row calls DeleteSave, which
 * remembers that row and opens a confirmation popup. ConfirmDeleteSave or DeclineDeleteSave then
 * resolves the pending row and closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadSaveMenu : MonoBehaviour
{
    [SerializeField] private UiInventoryButtons m_uiInventoryButtons;
    [SerializeField] private UISaveElement m_saveElementPrefab;
    [SerializeField] private Transform m_saveParent;

    [SerializeField] private GameObject m_ConfirmDeleteSavePopup;
    [SerializeField] private Text m_ConfirmDeleteSaveNameText;
    private UISaveElement m_pendingSaveElementToDelete;

    /// <summary>
    /// Rebuilt on each enable so rows added or removed since the last showing are reflected; the
    /// old rows are destroyed first.
    /// </summary>
    private void OnEnable()
    {
        foreach (Transform transform in m_saveParent)
        {
            Destroy(transform.gameObject);
        }

        List<PlayerSave.Save> saveList = PlayerSave.Instance.SaveList;

        saveList.ForEach(x =>
        {
            AddSaveElement(x);
        });
    }

    private void AddSaveElement(PlayerSave.Save save)
    {
        var SaveElement = Instantiate(m_saveElementPrefab, m_saveParent);
        // Naming the row after the file name makes each row identifiable in the hierarchy.
        SaveElement.name = save.fileName;
        SaveElement.Init(save, this);
    }

    public void PlayGame()
    {
        m_uiInventoryButtons.PlayFromMainScreen();
    }

    /// <summary>
    /// Only one deletion can be pending at a time; a second call before confirming replaces the
    /// remembered row.
    /// </summary>
    public void DeleteSave(UISaveElement saveElement)
    {
        m_ConfirmDeleteSavePopup.SetActive(true);
        m_pendingSaveElementToDelete = saveElement;
        m_ConfirmDeleteSaveNameText.text = saveElement.GetSave().name;
    }

    /// <summary>
    /// With nothing pending this only closes the popup. Otherwise the save is removed from
    /// PlayerSave first, and then its row is destroyed.
    /// </summary>
    public void ConfirmDeleteSave()
    {
        if (m_pendingSaveElementToDelete != null)
        {
            PlayerSave.Instance.DeleteSave(m_pendingSaveElementToDelete.GetSave());
            Destroy(m_pendingSaveElementToDelete.gameObject);
            m_pendingSaveElementToDelete = null;
        }

        m_ConfirmDeleteSavePopup.SetActive(false);
    }

    public void DeclineDeleteSave()
    {
        m_pendingSaveElementToDelete = null;
        m_ConfirmDeleteSavePopup.SetActive(false);
    }
}
