/*
 * Builds the first screen's objects in code: a camera, a GameManager, a LoadingSpinner and a Menu
 * whose children are the buttons, the settings panel and the save list. It returns a MainScreen
 * that keeps the objects a caller checks or presses. Each holder is made inactive, given its
 * components and its private fields through EngineHost.SetField, and only then activated. The same
 * AudioMixer goes to both GameManager and SettingsMenu.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Does the host's part for the first screen (SceneMainScreen) as its scene would: it builds the
/// objects from the game's classes and sets their serialized fields before they wake.
/// </summary>
public class MainScreen
{
    public GameObject Play, NewGame, Load, Quit, Spinner, Settings, SaveList;
    public UiInventoryButtons Buttons;
    public AudioMixer Mixer = new AudioMixer();

    public static MainScreen Build()
    {
        var screen = new MainScreen();

        var camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();

        var manager = new GameObject("GameManager");
        // While the object is inactive, the added GameManager does not wake; it wakes at
        // SetActive(true), after m_audioMixer is in place.
        manager.SetActive(false);
        EngineHost.SetField(manager.AddComponent<GameManager>(), "m_audioMixer", screen.Mixer);
        manager.SetActive(true);

        var loading = new GameObject("LoadingSpinner");
        loading.SetActive(false);
        screen.Spinner = Child("Spinner", loading.transform, false);
        EngineHost.SetField(loading.AddComponent<LoadingSpinner>(), "spinner", screen.Spinner);
        loading.SetActive(true);

        var menu = new GameObject("Menu");
        menu.SetActive(false);
        screen.Play = Child("Play", menu.transform, true);
        screen.NewGame = Child("NewGame", menu.transform, true);
        screen.Load = Child("Load", menu.transform, true);
        screen.Quit = Child("Quit", menu.transform, true);
        screen.Settings = Child("Settings", menu.transform, false);
        // Settings and SaveList start hidden, so the components put on them below do not wake
        // until they are shown, even after Menu is activated.
        screen.SaveList = Child("SaveList", menu.transform, false);

        screen.Buttons = menu.AddComponent<UiInventoryButtons>();
        // Arguments come in pairs of a field name and then its value; this call fills six fields
        // of UiInventoryButtons.
        Set(screen.Buttons, "source", menu.AddComponent<AudioSource>(), "menuSound", new AudioClip { name = "menu" },
            "myParameters", screen.Settings, "quitPopup", Child("QuitPopup", menu.transform, false),
            "Popup2", Child("Popup2", menu.transform, false), "Popup3", Child("Popup3", menu.transform, false));

        Set(menu.AddComponent<MainMenu>(), "m_playButton", screen.Play, "m_newGameButton", screen.NewGame,
            "m_loadGameButton", screen.Load, "m_quitButton", screen.Quit);

        Set(screen.Settings.AddComponent<SettingsMenu>(), "m_soundToggle", Child("Sound", screen.Settings.transform, true).AddComponent<Toggle>(),
            "m_audioMixer", screen.Mixer, "m_creditsMenu", Child("Credits", screen.Settings.transform, false),
            "m_resetSaveButton", Child("Reset", screen.Settings.transform, true),
            "m_purchaseRestoredPopup", Child("Restored", screen.Settings.transform, false));

        var element = EngineHost.Prefab("SaveElement");
        Set(element.AddComponent<UISaveElement>(), "m_nameText", Child("Name", element.transform, true).AddComponent<Text>(),
            "m_progressionText", Child("Progress", element.transform, true).AddComponent<Text>());
        Set(screen.SaveList.AddComponent<LoadSaveMenu>(), "m_uiInventoryButtons", screen.Buttons,
            "m_saveElementPrefab", element.GetComponent<UISaveElement>(), "m_saveParent", Child("Content", screen.SaveList.transform, true).transform,
            "m_ConfirmDeleteSavePopup", Child("ConfirmDelete", screen.SaveList.transform, false),
            "m_ConfirmDeleteSaveNameText", Child("ConfirmName", screen.SaveList.transform, true).AddComponent<Text>());

        // Activating Menu wakes the components on it and on its active children, with every field
        // already set.
        menu.SetActive(true);
        return screen;
    }

    /// <summary>
    /// Only the child's own active flag is set here; the child is active in the hierarchy only once
    /// its parent is too.
    /// </summary>
    private static GameObject Child(string name, Transform parent, bool active)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Entries alternate name and value; an odd count leaves the last name without a value and puts
    /// fields[i + 1] out of range.
    /// </summary>
    private static void Set(object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            EngineHost.SetField(target, (string)fields[i], fields[i + 1]);
        }
    }
}
