/*
 * Plays DialogueArea conversations frame by frame, reading the shown text, speaker, panels and
 * PlayerSave after each tap or answer. Area wires a manager with fresh UI objects and a
 * localisation term, Animal adds a tappable AnimalTransition, Click waits 40 frames and taps away
 * from the centre, and Answer presses yes or no through a new DialogueButton. Reload drops the
 * cached PlayerSave so assertions read what was stored. Tests set PlayerSave first, build the
 * area, then run a frame so the opening line shows.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DialogueTests : GameTest
{
    /// <summary>
    /// Centre of the 1920 by 1080 screen that Screen reports by default.
    /// </summary>
    static readonly Vector3 Centre = new Vector3(960, 540, 0);
    DialogueArea area;
    Text text, speaker, yes, no;
    GameObject ui, avatarBox, animalBox, buttons, pause, spinner, animalUi, bubble;
    GameObject[] anchors;
    Animator hide, map, endEnv;

    void Area(string term, string zone, string letter, bool tuto = false)
    {
        MainCamera().transform.position = new Vector3(0, 0, -10);
        Make<LoadingSpinner>("Spinner", "spinner", spinner = Obj("Wheel"));
        // The hide animator carries GetFonctionForDialogueAnimation so tests can end its animation
        // by hand with endTheAnimation.
        hide = Obj("Rock").AddComponent<Animator>();
        hide.gameObject.AddComponent<GetFonctionForDialogueAnimation>();
        area = Make<DialogueArea>("DialogueManager", "dialogueName", term, "area", zone, "letterForTheArea", letter,
            "InTheTutoriel", tuto, "nameSceneToGo", "SceneMapPrincipale", "dialogueUi", ui = Obj("Ui"),
            "dialogueText", text = Obj("Text").AddComponent<Text>(), "nameText", new[] { speaker = Obj("Name").AddComponent<Text>() },
            "nameUiAvatar", avatarBox = Obj("AvatarBox"), "nameUiAnimal", animalBox = Obj("AnimalBox"),
            "ButtonUi", buttons = Obj("Buttons"), "boutton1", yes = Obj("Yes").AddComponent<Text>(),
            "boutton2", no = Obj("No").AddComponent<Text>(), "cameraPositionInArea", anchors = new[] { Obj("C1"), Obj("C2") },
            "pauseUi", pause = Obj("Pause"), "AvatarDialogue", Obj("Avatar"), "animalDialogue", Obj("Owl"),
            "anAMap", map = Obj("Map").AddComponent<Animator>(), "anForDialogues", new[] { hide },
            "anEndEnv", endEnv = Obj("End").AddComponent<Animator>(), "clothToChangeHisGender", new Image[0]);
    }

    /// <summary>
    /// Each call overwrites animalUi and bubble with the new animal's objects; the SpriteRenderer
    /// is returned so tests can see it hidden.
    /// </summary>
    Renderer Animal(string key)
    {
        var go = Obj("Monkey");
        go.AddComponent<BoxCollider>();
        var a = go.AddComponent<AnimalTransition>();
        Set(a, "sceneName", "SceneCatch", "manager", area, "KeyDialog", key, "animalSpoke", "action", "areaOfTheAnimal", "jungle",
            "animalUi", animalUi = Obj("MonkeyUi"), "perso", Obj("Perso"), "bubble_Speech", bubble = Obj("Bubble"));
        return go.AddComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Lets 40 frames pass, then taps at (100, 100), away from Centre where the animal tests tap.
    /// </summary>
    static void Click()
    {
        EngineHost.Frames(40);
        Tap(new Vector3(100, 100, 0));
    }

    /// <summary>
    /// Clearing the private singleton makes PlayerSave.Instance a new object, so what follows reads
    /// the stored values.
    /// </summary>
    static PlayerSave Reload()
    {
        typeof(PlayerSave).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        return PlayerSave.Instance;
    }

    void Answer(bool yesPressed)
    {
        // A fresh DialogueButton pointed at this area takes the place of pressing a choice button.
        var b = Obj("Choice").AddComponent<DialogueButton>();
        Set(b, "manage", area);
        if (yesPressed) b.YesAfterAquestion(); else b.NoAfterAquestion();
    }

    [Fact]
    public void RuinsDialogueGoesThroughTheQuestionToTheScene()
    {
        PlayerSave.Instance.nameSet("Mia");
        // Three gems found, so the owl's line reads "still 7 Gems".
        foreach (string gem in new[] { "sea", "plage", "jungle" }) PlayerSave.Instance.diamondsAdd(gem);
        Area("ruins_ext_dialogue", "ruins", "R5", true);
        EngineHost.Frame();
        Assert.Equal("Here we are at the old ruins, Mia!", text.text);
        Assert.True(avatarBox.activeSelf && !animalBox.activeSelf);
        Tap(Centre);
        Assert.Equal("Leo", speaker.text);
        Click();
        Assert.Equal("Welcome! There are still 7 Gems to find out there.", text.text);
        Assert.True(animalBox.activeSelf && !avatarBox.activeSelf && speaker.text == "Owl");
        Click();
        Click();
        // At the question the yes/no buttons show, the dialogue panel hides and
        // DialogManager.inChoice is set.
        Assert.True(buttons.activeSelf && DialogManager.inChoice && !ui.activeSelf);
        Assert.Equal("Yes/No", yes.text + "/" + no.text);
        Answer(true);
        Assert.Equal("Great! The map will show you the way.", text.text);
        Assert.False(buttons.activeSelf || DialogManager.inChoice);
        // Moved before the last click, the first camera anchor's x and y are what gets saved for
        // ruins.
        anchors[0].transform.position = new Vector3(3, 1, 0);
        Click();
        // The spinner shows at once, but the active scene only changes on the next frame.
        Assert.True(spinner.activeSelf);
        Assert.Equal(new[] { 3f, 1f }, Reload().cameraPositionGet("ruins"));
        EngineHost.Frame();
        Assert.Equal("SceneMapPrincipale", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AScriptEndingWithANewlineStillLoads()
    {
        var terms = (System.Collections.Generic.Dictionary<string, string[]>)typeof(I2.Loc.LocalizationManager)
            .GetField("terms", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        // The same script with a trailing newline goes into a new term for both entries of its
        // array; its first line must still come out.
        string script = I2.Loc.LocalizationManager.GetTermTranslation("ruins_ext_dialogue") + "\n";
        terms["ruins_ext_dialogue_exported"] = new[] { script, script };
        Area("ruins_ext_dialogue_exported", "ruins", "R5", true);
        EngineHost.Frame();
        Assert.Equal("Here we are at the old ruins, Leo!", text.text);
    }

    [Theory]
    [InlineData("ruins_ext_dialogue", 0)]
    [InlineData("ruins_int_dialogue", 1)]
    public void TutorialDialogueEndsOnTheMap(string term, int steps)
    {
        PlayerSave.Instance.LastGame = PlayerSave.LastGameType.Action;
        Area(term, "ruins", "R5", true);
        EngineHost.Frame();
        // At most six steps, answering No to any question, until the hiding animator gets its
        // "hide" trigger.
        for (int i = 0; i < 6 && !hide.IsTriggerSet("hide"); i++)
        {
            if (DialogManager.inChoice) Answer(false); else Click();
        }
        Assert.True(ui.activeSelf);
        // Ending the animation by hand closes the dialogue, shows the map and opens the inventory;
        // the exterior script leaves tuto step 0, the interior one 1, and LastGame is stored back
        // as NoMiniGame.
        hide.GetComponent<GetFonctionForDialogueAnimation>().endTheAnimation();
        Assert.True(map.IsTriggerSet("show") && UiInventoryButtons.inventoryOpen);
        Assert.False(ui.activeSelf || DialogManager.inDialogue);
        Assert.Equal(steps, PlayerSave.Instance.tutoStepGet());
        Assert.Equal(PlayerSave.LastGameType.NoMiniGame, Reload().LastGame);
    }

    [Fact]
    public void QuizReturnWithTheGemEndsTheZone()
    {
        PlayerSave.Instance.D_EnterAreaSet("jungle", 1);
        PlayerSave.Instance.LastGame = PlayerSave.LastGameType.Quizz;
        PlayerSave.Instance.diamondsAdd("jungle");
        Area("jungle_dialogue", "jungle", "J");
        EngineHost.Frame();
        Assert.Equal("You won the jungle gem!", text.text);
        Assert.False(pause.activeSelf);
        Click();
        Assert.True(endEnv.IsTriggerSet("show") && hide.IsTriggerSet("hide"));
        hide.GetComponent<GetFonctionForDialogueAnimation>().endTheAnimation();
        Assert.True(pause.activeSelf);
        // The end-of-zone path shows endEnv and brings the pause panel back instead of the map.
        Assert.False(map.IsTriggerSet("show") || ui.activeSelf);
        Assert.Equal(PlayerSave.LastGameType.NoMiniGame, Reload().LastGame);
    }

    // State tokens: e entered before, A/R/Q last game, w last score .5, a/r/q high scores, d gem,
    // sa/sr spoke of the action/reflexion game, s1/s5 quiz talk progress.
    [Theory]
    [InlineData("", "J", "J")]
    [InlineData("e", "J", "")]
    [InlineData("e A", "J", "J1Z")]
    [InlineData("e A w r", "J", "J1E1")]
    [InlineData("e A w", "J", "J1E2")]
    [InlineData("e R a", "J", "J2E1")]
    [InlineData("e R", "J", "J2E2")]
    [InlineData("e Q d", "J", "J3E1")]
    [InlineData("e Q", "J", "J3E2")]
    [InlineData("e a", "J1", "J1X")]
    [InlineData("e sa", "J1", "J1K")]
    [InlineData("e r", "J2", "J2X")]
    [InlineData("e sr", "J2", "J2K")]
    [InlineData("e s1 a", "J3", "J3X1")]
    [InlineData("e s1 a r", "J3", "J3X2")]
    [InlineData("e s5 a r", "J3", "J3X2K")]
    [InlineData("e s5 a r q", "J3", "J3X2X")]
    [InlineData("a", "R51", "R51")]
    public void AreaProgressRoutesTheKey(string state, string key, string expected)
    {
        // An R key uses the ruins script with letter R5, anything else the jungle script with
        // letter J.
        bool ruins = key[0] == 'R';
        string zone = ruins ? "ruins" : "jungle";
        var s = PlayerSave.Instance;
        foreach (string t in state.Split(' '))
        {
            if (t == "e") s.D_EnterAreaSet(zone, 1);
            if (t == "A") s.LastGame = PlayerSave.LastGameType.Action;
            if (t == "R") s.LastGame = PlayerSave.LastGameType.Reflexion;
            if (t == "Q") s.LastGame = PlayerSave.LastGameType.Quizz;
            if (t == "w") s.LastScoreSet(.5f);
            if (t == "a") s.D_ActionHightScoreSet(zone, 0);
            if (t == "r") s.D_ReflexionHightScoreSet(zone, 0);
            if (t == "q") s.D_QuizzHightScoreSet(zone, 0);
            if (t == "d") s.diamondsAdd(zone);
            if (t == "sa") s.SpokeDictionarySet(zone, "action", 1);
            if (t == "sr") s.SpokeDictionarySet(zone, "reflexion", 1);
            // Only s followed by a digit sets quiz talk progress, to that digit; sa and sr fail
            // the digit test here.
            if (t.StartsWith("s") && char.IsDigit(t[1])) s.SpokeDictionarySet(zone, "quizz", t[1] - '0');
        }
        Area(ruins ? "ruins_ext_dialogue" : "jungle_dialogue", zone, ruins ? "R5" : "J");
        EngineHost.Frame();
        // Keys other than the area's letter are asked for directly; the letter itself runs from
        // the start-up frame, and an empty expected key means no dialogue starts and keyWanted
        // stays "J".
        if (key != area.letterForTheArea) area.Dialog(key);
        Assert.Equal(expected != "", DialogManager.inDialogue);
        Assert.Equal(expected == "" ? "J" : expected, area.keyWanted);
        // Every jungle row ends with the entry flag at 1, whether e set it or not; the ruins row
        // never sets it and it stays -1.
        Assert.Equal(ruins ? -1 : 1, s.D_EnterAreaGet(zone));
        // In J3X2 rows quiz talk progress ends at 5, e.g. from 1 in "e s1 a r".
        if (expected.StartsWith("J3X2")) Assert.Equal(5, s.SpokeDictionaryGet(zone, "quizz"));
    }

    [Fact]
    public void TappedAnimalTalksThenSendsToItsGame()
    {
        PlayerSave.Instance.D_EnterAreaSet("jungle", 1);
        Area("jungle_dialogue", "jungle", "J");
        // J2 is moved to x 3 so the tap at Centre reaches J1 at the origin; frogUi keeps J2's
        // panel, since the next Animal call overwrites animalUi.
        Animal("J2").transform.position = new Vector3(3, 0, 0);
        var frogUi = animalUi;
        var sprite = Animal("J1");
        EngineHost.Frame();
        Assert.False(ui.activeSelf || animalUi.activeSelf);
        Assert.True(sprite.enabled && bubble.activeSelf);
        Tap(Centre);
        Assert.Equal("Litter keeps falling into the river!", text.text);
        // Talking sets the jungle action entry to 1 at once, and Reload shows it was stored.
        Assert.Equal(1, Reload().SpokeDictionaryGet("jungle", "action"));
        EngineHost.Frame();
        // The next frame hides the animal sprite and bubble and shows only the tapped animal's
        // panel.
        Assert.False(sprite.enabled || bubble.activeSelf);
        Assert.True(animalUi.activeSelf && !frogUi.activeSelf);
        Click();
        EngineHost.Frame();
        Assert.Equal("SceneCatch", SceneManager.GetActiveScene().name);
    }

    [Theory]
    [InlineData(40, "")]
    [InlineData(30, "other")]
    [InlineData(0, "inventory")]
    public void AnimalIgnoresDragsAndBlockedTaps(int drag, string block)
    {
        PlayerSave.Instance.D_EnterAreaSet("jungle", 1);
        Area("jungle_dialogue", "jungle", "J");
        Animal("J1");
        var rock = Obj("Rock");
        rock.transform.position = new Vector3(.5f, 0, -1);
        // Only the "other" row gives the rock a box with size; elsewhere its box has size zero.
        rock.AddComponent<BoxCollider>().size = Vector3.one * (block == "other" ? .5f : 0);
        EngineHost.Frame();
        UiInventoryButtons.inventoryOpen = block == "inventory";
        // Pressed at Centre for a frame, then released drag pixels to the right on the next.
        EngineHost.SetPointer(Centre, true);
        EngineHost.Frame();
        EngineHost.SetPointer(Centre + Vector3.right * drag, false);
        EngineHost.Frame();
        Assert.False(DialogManager.inDialogue);
        // The action entry keeps -1, its value before any talk.
        Assert.Equal(-1, PlayerSave.Instance.SpokeDictionaryGet("jungle", "action"));
    }

    [Theory]
    [InlineData("woman", "prête")]
    [InlineData("man", "prêt")]
    public void LanguageChangeReloadsTheOpenDialogue(string gender, string ready)
    {
        PlayerSave.Instance.genderSet(gender);
        Area("ruins_ext_dialogue", "ruins", "R5", true);
        EngineHost.Frame();
        var settings = Make<SettingsMenu>("Settings", "m_soundToggle", Obj("Sound").AddComponent<Toggle>());
        // An unknown language leaves the English script running.
        settings.ChangeLanguage("Klingon");
        Click();
        Click();
        Assert.Equal("Are you ready to look for them?", text.text);
        Click();
        // Switching to French mid-dialogue reloads the script, so the No answer comes in French
        // with the adjective for the saved gender, and the choice is kept in PlayerPrefs.
        settings.ChangeLanguage("French");
        Answer(false);
        Assert.Equal("Reviens quand tu seras " + ready + ".", text.text);
        Assert.Equal("French", PlayerPrefs.GetString("Language"));
    }
}
