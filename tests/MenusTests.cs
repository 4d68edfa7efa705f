/*
 * Tests the main screen, the in-game menus, the save list, the settings, and the pause and debug
 * menus. MainScreen.Build supplies the main-screen objects, and Buttons supplies the UI of an area
 * or the map. The tests drive them with direct button calls, Escape presses and frames, and check
 * scene changes through the active scene's name one frame after they are asked for. Save state is
 * read from PlayerSave's list, PlayerPrefs and private fields through F.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenusTests : GameTest
{
    private GameObject menu, settings, inventory, popup, layer;

    private static string Scene => SceneManager.GetActiveScene().name;
    private static T F<T>(object o, string name) => EngineHost.GetField<T>(o, name);
    private static PlayerSave.Save Saved() => PlayerSave.Instance.SaveList.Single();
    /// <summary>
    /// Reads the mixer's Volume parameter; the tests expect 0 with sound on and -80 with it off.
    /// </summary>
    private static float Volume(MainScreen s) { s.Mixer.GetFloat("Volume", out float v); return v; }

    /// <summary>
    /// Key down for one frame and up for the next, so each call is one separate press.
    /// </summary>
    private static void Escape()
    {
        EngineHost.SetKey(KeyCode.Escape, true);
        EngineHost.Frame();
        EngineHost.SetKey(KeyCode.Escape, false);
        EngineHost.Frame();
    }

    // An area's or the map's UI, the map popup shown over its hidden layers.
    private UiInventoryButtons Buttons()
    {
        // Gives the buttons a LoadingSpinner to load scenes through.
        Make<LoadingSpinner>("LoadingSpinner", "spinner", Obj("Spinner"));
        menu = Obj("Menu");
        settings = Obj("Settings");
        inventory = Obj("Inventory");
        layer = Obj("Areas");
        // All four start hidden so the tests can see which one a key or button opens.
        foreach (var go in new[] { menu, settings, inventory, layer })
        {
            go.SetActive(false);
        }
        var map = Make<MapPopup>("MapPopup", "areasGo", layer, "animals", Obj("Animals"), "menuUi", Obj("MenuUi"));
        popup = map.gameObject;
        return Make<UiInventoryButtons>("UI", "source", Obj("Audio").AddComponent<AudioSource>(), "menu", menu,
            "myParameters", settings, "inventory", inventory, "mapPopUp", map);
    }

    [Fact]
    public void StartAppliesSavedSoundAndLanguageAndKeepsOneSpinner()
    {
        // Prefs for sound off and French, which the main screen applies when it starts.
        PlayerPrefs.SetInt("SoundOn", 0);
        PlayerPrefs.SetString("Language", "French");
        var s = MainScreen.Build();
        // The noDestroy object is expected to survive the scene load that follows.
        var kept = Make<noDestroy>("Music");
        EngineHost.Frame();
        Assert.Equal(-80f, Volume(s));
        Assert.Equal("French", I2.Loc.LocalizationManager.CurrentLanguage);
        s.Settings.SetActive(true);
        Assert.False(F<Toggle>(s.Settings.GetComponent<SettingsMenu>(), "m_soundToggle").isOn);

        s.Buttons.PlayFromMainScreen();
        Assert.True(s.Spinner.activeSelf);
        EngineHost.Frame();
        Assert.False(s.Spinner.activeSelf);
        Assert.True(kept != null);

        // A second LoadingSpinner is destroyed within a frame, and the static LoadScene still
        // shows the first one's spinner.
        var second = Make<LoadingSpinner>("LoadingSpinner");
        EngineHost.Frame();
        Assert.True(second == null);
        LoadingSpinner.LoadScene("SceneMainScreen");
        Assert.True(s.Spinner.activeSelf);
        EngineHost.Frame();
        Assert.False(s.Spinner.activeSelf);
    }

    [Fact]
    public void MainScreenEscapeNewGameAndQuit()
    {
        // With one tutorial step saved, the main screen is expected to show Quit and hide Load.
        PlayerSave.Instance.tutoStepAdd();
        PlayerSave.Instance.SaveDatas();
        var s = MainScreen.Build();
        EngineHost.Frame();
        Assert.True(s.Quit.activeSelf);
        Assert.False(s.Load.activeSelf);
        var quit = F<GameObject>(s.Buttons, "quitPopup");
        var popup2 = F<GameObject>(s.Buttons, "Popup2");
        // One Escape closes Popup2 and opens the quit popup, a second closes the quit popup, and
        // with the settings open Escape closes them without opening quit.
        popup2.SetActive(true);
        Escape();
        Assert.True(quit.activeSelf);
        Assert.False(popup2.activeSelf);
        Escape();
        Assert.False(quit.activeSelf);
        s.Settings.SetActive(true);
        Escape();
        Assert.False(s.Settings.activeSelf);
        Assert.False(quit.activeSelf);
        s.Buttons.quitTheGame();
        Assert.True(EngineHost.QuitCalled);

        // NewGame adds a second save at tutorial step 0 and loads the customisation scene.
        s.Buttons.NewGame();
        EngineHost.Frame();
        Assert.Equal("SceneCloth", Scene);
        Assert.Equal(2, PlayerSave.Instance.SaveList.Count);
        Assert.Equal(0, PlayerSave.Instance.tutoStepGet());
    }

    [Theory]
    [InlineData(1, "env_Ruins_Tuto")]
    [InlineData(2, "env_Ruins_TutoPart2")]
    [InlineData(3, "SceneMapPrincipale")]
    public void PlayRoutesByTutorialStep(int step, string scene)
    {
        // Steps 1 and 2 lead to the two tutorial scenes, and step 3 to the map.
        for (int i = 0; i < step; i++)
        {
            PlayerSave.Instance.tutoStepAdd();
        }
        var s = MainScreen.Build();
        EngineHost.Frame();
        s.Buttons.PlayFromMainScreen();
        EngineHost.Frame();
        Assert.Equal(scene, Scene);
    }

    [Theory]
    [InlineData("SceneMainScreen", "env_Ruins_intro")]
    [InlineData("env_Jungle", "env_Jungle")]
    public void BackFromCustomisationGoesWhereThePlayerLeft(string from, string to)
    {
        // The place to return to is taken before the scene change and used by a different
        // component after it: from the main screen it leads to the intro, from an area back to
        // that area.
        SceneManager.LoadScene(from);
        Buttons().QuitToPersonalize();
        EngineHost.Frame();
        Make<UiInventoryButtons>("UI").QuitApersonalize();
        Assert.Equal(to, Scene);
    }

    [Theory]
    [InlineData("env_Jungle")]
    [InlineData("SceneMapPrincipale")]
    public void EscapeTogglesTheMenuOrClosesSettingsAndTheMapPopup(string scene)
    {
        SceneManager.LoadScene(scene);
        Buttons();
        EngineHost.Frame();
        Escape();
        // On the map the first press only closes the popup and shows the layers again; in an area
        // it opens the menu.
        Assert.Equal(scene == "SceneMapPrincipale", !popup.activeSelf && layer.activeSelf);
        if (scene == "SceneMapPrincipale")
        {
            // Closing the popup takes the key alone.
            Assert.False(menu.activeSelf);
            Escape();
        }
        Assert.True(menu.activeSelf);
        Escape();
        Assert.False(menu.activeSelf);
        settings.SetActive(true);
        Escape();
        Assert.False(settings.activeSelf);
        Assert.False(menu.activeSelf);
    }

    [Fact]
    public void TogglesAreRefusedDuringADialogueOrAChoice()
    {
        var b = Buttons();
        EngineHost.Frame();
        // A dialogue blocks the inventory and menu toggles, and so does a choice, which is also
        // checked against the settings.
        DialogManager.inDialogue = true;
        b.InventoryOpenning();
        b.MenuOpenning();
        DialogManager.inDialogue = false;
        DialogManager.inChoice = true;
        b.InventoryOpenning();
        b.MenuOpenning();
        b.OpenTheParameters();
        Assert.False(inventory.activeSelf || menu.activeSelf || settings.activeSelf);
        DialogManager.inChoice = false;
        b.InventoryOpenning();
        Assert.True(inventory.activeSelf);
        // Opening the menu closes the inventory, and while the menu is open InventoryOpenning
        // leaves the inventory closed.
        b.MenuOpenning();
        Assert.True(menu.activeSelf);
        Assert.False(inventory.activeSelf);
        b.InventoryOpenning();
        Assert.False(inventory.activeSelf);
    }

    [Fact]
    public void SavesListLoadDeleteConfirmAndDecline()
    {
        var p = PlayerSave.Instance;
        p.nameSet("Ana");
        // Two quiz high scores for Ana, which the list is expected to show as 1 / 10 progression.
        p.D_QuizzHightScoreSet("jungle", 4);
        p.D_QuizzHightScoreSet("sea", 3);
        p.SaveDatas();
        p.NewSave();
        p.nameSet("Bo");
        p.SaveDatas();
        var s = MainScreen.Build();
        EngineHost.Frame();
        var list = s.SaveList.GetComponent<LoadSaveMenu>();
        var content = F<Transform>(list, "m_saveParent");
        var confirm = F<GameObject>(list, "m_ConfirmDeleteSavePopup");
        // Toggled on, off and on again; after a frame the list still holds two rows, so reopening
        // does not add duplicates.
        s.SaveList.SetActive(true);
        s.SaveList.SetActive(false);
        s.SaveList.SetActive(true);
        EngineHost.Frame();
        Assert.Equal(2, content.childCount);
        var ana = content.GetChild(0).GetComponent<UISaveElement>();
        var bo = content.GetChild(1).GetComponent<UISaveElement>();
        Assert.Equal("Ana", F<Text>(ana, "m_nameText").text);
        Assert.Equal("1 / 10", F<Text>(ana, "m_progressionText").text);

        bo.Delete();
        Assert.True(confirm.activeSelf);
        Assert.Equal("Bo", F<Text>(list, "m_ConfirmDeleteSaveNameText").text);
        // Declining keeps both rows and both saves.
        list.DeclineDeleteSave();
        EngineHost.Frame();
        Assert.False(confirm.activeSelf);
        Assert.Equal(2, content.childCount);
        Assert.Equal(2, p.SaveList.Count);
        bo.Delete();
        list.ConfirmDeleteSave();
        EngineHost.Frame();
        Assert.True(bo == null);
        Assert.Equal("Ana", Saved().name);
        // A second confirm after the deletion only closes the popup; Ana's save remains.
        confirm.SetActive(true);
        list.ConfirmDeleteSave();
        Assert.False(confirm.activeSelf);
        Assert.Single(p.SaveList);

        // Loading a save goes to the customisation scene and makes that save current.
        ana.Load();
        EngineHost.Frame();
        Assert.Equal("SceneCloth", Scene);
        Assert.Equal("Ana", p.nameGet());
    }

    [Fact]
    public void SettingsSoundCreditsResetRestoreAndLanguage()
    {
        PlayerPrefs.SetInt("SoundOn", 1);
        var s = MainScreen.Build();
        var menu = s.Settings.GetComponent<SettingsMenu>();
        var toggle = F<Toggle>(menu, "m_soundToggle");
        // The test adds this listener so that setting isOn runs ToggleSound, which stores SoundOn
        // 0 and mutes to -80.
        toggle.onValueChanged.AddListener(menu.ToggleSound);
        s.Settings.SetActive(true);
        EngineHost.Frame();
        Assert.Equal(0f, Volume(s));
        toggle.isOn = false;
        Assert.Equal(0, PlayerPrefs.GetInt("SoundOn"));
        Assert.Equal(-80f, Volume(s));

        var credits = F<GameObject>(menu, "m_creditsMenu");
        menu.ShowCredits();
        Assert.Equal("", EngineHost.LastOpenedUrl);
        credits.SetActive(true);
        // Reopening the settings hides the credits panel.
        s.Settings.SetActive(false);
        s.Settings.SetActive(true);
        Assert.False(credits.activeSelf);

        PlayerSave.Instance.tutoStepAdd();
        PlayerSave.Instance.SaveDatas();
        // The reset is visible in the save list at once, with no frame between.
        menu.ResetMySave();
        Assert.Equal(0, Saved().tutoStep);

        var restored = F<GameObject>(menu, "m_purchaseRestoredPopup");
        // A restore with no payment queued shows nothing and unlocks nothing; a paid purchase then
        // shows the restored popup.
        menu.RestorePurchases();
        EngineHost.Frame();
        Assert.False(restored.activeSelf || PlayerPrefs.HasKey("GameUnlocked"));
        StandaloneStore.PayNextPurchase();
        IAPManager.BuyProductID(PurchaseUIManager.UNLOCK_GAME);
        Assert.True(restored.activeSelf);

        // An unknown language is not stored. French is stored, made current, and reloads the lines
        // of the DialogueArea already in the scene.
        menu.ChangeLanguage("Klingon");
        Assert.False(PlayerPrefs.HasKey("Language"));
        var area = Make<DialogueArea>("DialogueManager", "dialogueName", "ruins_ext_dialogue", "cameraPositionInArea", new GameObject[0]);
        menu.ChangeLanguage("French");
        Assert.Equal("French", I2.Loc.LocalizationManager.CurrentLanguage);
        Assert.Equal("French", PlayerPrefs.GetString("Language"));
        Assert.StartsWith("Nous voici", F<string[]>(area, "dialogues")[0]);
    }

    [Fact]
    public void PauseMenuButtons()
    {
        SceneManager.LoadScene("env_Jungle");
        var pause = Make<PauseMenuScript>("Pause", "buttonsScripts", Buttons());
        EngineHost.Frame();
        // Return shows the menu and OpenSettings the settings; GoToMap loads the map and keeps a
        // single save.
        pause.Return();
        Assert.True(menu.activeSelf);
        pause.OpenSettings();
        Assert.True(settings.activeSelf);
        pause.GoToMap();
        EngineHost.Frame();
        Assert.Equal("SceneMapPrincipale", Scene);
        Assert.Single(PlayerSave.Instance.SaveList);

        // New pause menu and UI objects, made after the map load, for the second half.
        pause = Make<PauseMenuScript>("Pause", "buttonsScripts", Buttons());
        EngineHost.Frame();
        pause.GoToMainMenu();
        EngineHost.Frame();
        Assert.Equal("SceneMainScreen", Scene);
    }

    [Fact]
    public void DebugButtonsWriteTheSaveAtOnce()
    {
        var debug = Make<DebugMenu>("Debug");
        EngineHost.Frame();
        // Each result is read straight from the save list with no frame between, so every debug
        // call writes the save at once: step 3, ten diamonds, every cloth, then a reset of the
        // step and the diamonds.
        debug.PassTutorial();
        Assert.Equal(3, Saved().tutoStep);
        debug.AcessToTheEnd();
        Assert.Equal(10, Saved().diamonds.Values.Count(d => d));
        debug.UnlockCloth();
        Assert.All(Saved().unlockedCloth.Values, c => Assert.DoesNotContain(false, c));
        debug.ResetMySave();
        Assert.Equal(0, Saved().tutoStep);
        Assert.DoesNotContain(true, Saved().diamonds.Values);
    }
}
