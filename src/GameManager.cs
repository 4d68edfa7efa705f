/*
 * At start, applies saved preferences: a SoundOn of 1 sets the mixer Volume to 0, any other stored
 * value sets -80, and a stored Language becomes the current language.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.Audio;

public class GameManager : MonoBehaviour
{
    [SerializeField]
    private AudioMixer m_audioMixer;

    private void Start()
    {
        if(PlayerPrefs.HasKey("SoundOn"))
            m_audioMixer.SetFloat("Volume", PlayerPrefs.GetInt("SoundOn") == 1 ? 0 : -80);
        if (PlayerPrefs.HasKey("Language"))
            LocalizationManager.CurrentLanguage = PlayerPrefs.GetString("Language");
    }
}
