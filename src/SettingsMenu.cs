/*
 * Backs the settings screen. Awake restores the sound toggle from PlayerPrefs and sets which
 * buttons are visible, and Start subscribes PurchaseDone to the IAPManager purchase event. The
 * public methods are UI handlers for sound, save reset, purchase restore and language. Sound state
 * is kept as the "SoundOn" int in PlayerPrefs and applied through the mixer's "Volume" parameter.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
    [SerializeField]
    private Toggle m_soundToggle;

    [SerializeField]
    private AudioMixer m_audioMixer;

    [SerializeField]
    private GameObject m_creditsMenu;

    [SerializeField]
    private GameObject m_resetSaveButton;

    [SerializeField]
    private GameObject m_restorePurchaseButton;

    [SerializeField]
    private GameObject m_purchaseRestoredPopup;

    /// <summary>
    /// The credits panel is closed each time the menu is enabled, so the menu opens without it.
    /// </summary>
    private void OnEnable()
    {
        if(m_creditsMenu != null)
        {
            m_creditsMenu.SetActive(false);
        }
    }
    private void Awake()
    {
        // With no stored key the toggle keeps its serialized state.
        if (PlayerPrefs.HasKey("SoundOn"))
        {
            m_soundToggle.isOn = PlayerPrefs.GetInt("SoundOn") == 1;
        }

        if (m_restorePurchaseButton != null)
        {
            m_restorePurchaseButton.SetActive(false);
        }
        if (m_resetSaveButton != null)
        {
            m_resetSaveButton.SetActive(true);
        }
    }

    private void Start()
    {
        // IAPManager.Instance must exist when Start runs; purchase and restore results arrive in
        // PurchaseDone.
        IAPManager.Instance.onPurchaseDone.AddListener(PurchaseDone);
    }

    /// <summary>
    /// Clears the in-memory data and then writes it, so the reset persists.
    /// </summary>
    public void ResetMySave()
    {
        PlayerSave.Instance.ResetDatas();
        PlayerSave.Instance.SaveDatas();
    }

    public void ToggleSound(bool value)
    {
        PlayerPrefs.SetInt("SoundOn", value ? 1 : 0);

        // 0 dB leaves the mixer at its normal level, and -80 dB is the lowest value an AudioMixer
        // accepts, which mutes the output.
        m_audioMixer.SetFloat("Volume", value ? 0 : -80);
    }

    public void ShowCredits()
    {
        Application.OpenURL(string.Empty);
    }

    public void RestorePurchases()
    {
        IAPManager.RestorePurchases();
    }


    /// <summary>
    /// Names the localization manager does not know are ignored. A known name is stored under
    /// "Language" and applied, and a DialogueManager with a DialogueArea reloads its CSV so
    /// dialogue follows the new language.
    /// </summary>
    public void ChangeLanguage(string value)
    {
        if (I2.Loc.LocalizationManager.HasLanguage(value))
        {
            PlayerPrefs.SetString("Language",value);
            I2.Loc.LocalizationManager.CurrentLanguage = value;
            if (GameObject.Find("DialogueManager") != null)
            {
                if (GameObject.Find("DialogueManager").GetComponent<DialogueArea>() != null)
                    GameObject.Find("DialogueManager").GetComponent<DialogueArea>().loadTheCsv();
            }
        }
    }

    /// <summary>
    /// Failed purchases and other product ids are ignored; the one handled id sets the
    /// "GameUnlocked" flag, saves it at once and shows the restored popup.
    /// </summary>
    private void PurchaseDone(string productId, bool succes)
    {
        Debug.Log("PurchaseDone : " + productId + ", " + succes);
        if (!succes) { return; }
        switch (productId)
        {
            case "com.lorneza.educonservation.unlockgame":
                {
                    SPrefs.SetBool("GameUnlocked", true);
                    SPrefs.Save();
                    m_purchaseRestoredPopup.SetActive(true);
                }
                break;
        }
    }
}
