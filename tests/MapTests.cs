/*
 * Tests the world map. Tapping a zone opens its area popup filled from the save, and the gem and
 * star rows follow quiz and mini-game scores. Locked zones lead to the purchase flow, and the game
 * unlock completes only when the store pays. Zone builds the camera, a closed MapPopup with twelve
 * stars in four rows and three layer children, and one mapTransition under the screen centre;
 * Shown and LayersShown read the fields it fills. Shop adds a PurchaseUIManager, the settings and
 * a confirm popup around a locked zone.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MapTests : GameTest
{
    public MapTests() : base("SceneMapPrincipale") { }

    static readonly Vector3 Centre = new Vector3(960, 540, 0);
    static PlayerSave Save => PlayerSave.Instance;
    MapPopup popup;
    GameObject gem, layers;
    GameObject[] stars;
    Text title, found;
    Image cristal;

    // The map as its scene holds it: camera, closed area popup, one zone under the screen centre.
    mapTransition Zone(bool quizzTest = false, GameObject lockEnv = null, PurchaseUIManager purchase = null)
    {
        MainCamera();
        layers = Obj("Layers");
        // Stars 0-2, 3-5, 6-8 and 9-11 become the game 1, game 2, quiz and global rows, so Shown
        // reads as four groups of three.
        stars = Enumerable.Range(0, 12).Select(i => Obj("Star" + i)).ToArray();
        var p = new GameObject("MapPopup");
        p.SetActive(false);
        popup = p.AddComponent<MapPopup>();
        Set(popup, "StarsGame1", stars[0..3], "StarsGame2", stars[3..6], "StarsQuizz", stars[6..9], "StarsGlobal", stars[9..],
            "nameOfTheEnv", title = Obj("Title").AddComponent<Text>(), "numberHiddenObjects", found = Obj("Found").AddComponent<Text>(),
            "cristal", cristal = Obj("Cristal").AddComponent<Image>(), "areasGo", Obj("Areas", layers.transform),
            "animals", Obj("Animals", layers.transform), "menuUi", Obj("MenuUi", layers.transform));
        var go = new GameObject("ZoneJungle");
        go.SetActive(false);
        // A 2 by 2 box at the origin, so a tap at Centre lands on the zone.
        go.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
        var zone = go.AddComponent<mapTransition>();
        Set(zone, "quizzTest", quizzTest, "sceneToGo", "SceneJungle", "area", "jungle", "popUp", popup, "cristalColor", Color.green,
            "diamondEnv", gem = Obj("Gem"), "lockEnv", lockEnv, "purchaseManager", purchase, "idle", Obj("Idle").AddComponent<Animator>());
        go.SetActive(true);
        return zone;
    }

    /// <summary>
    /// One character per star in the row order above, 1 for a shown star.
    /// </summary>
    string Shown() => string.Concat(stars.Select(s => s.activeSelf ? "1" : "0"));

    /// <summary>
    /// The three children of layers are the areas, animals and menu objects, which the popup hides
    /// while it is open.
    /// </summary>
    bool LayersShown() => Enumerable.Range(0, 3).All(i => layers.transform.GetChild(i).gameObject.activeSelf);

    static GameObject Hidden(string name)
    {
        var go = Obj(name);
        go.SetActive(false);
        return go;
    }

    [Fact]
    public void TapOnAZoneOpensItsAreaPopupWithTheSavedScores()
    {
        // Arguments are area, score, slot: game 1 scores 2 and game 2 scores 0. A score s shows s
        // + 1 stars in its row, so 111 and 100, with no quiz stars and one global star.
        Save.D_StarsSet("jungle", 2, 0);
        Save.D_StarsSet("jungle", 0, 1);
        Save.D_HiddenObjectsSet("jungle", 1, 4);
        Save.diamondsAdd("jungle");
        Zone();
        EngineHost.Frame();
        // No quiz score is saved, so the zone's gem stays hidden (see the next test); the earned
        // diamond shows instead as the green crystal tint.
        Assert.False(gem.activeSelf);

        Tap(Centre);
        Assert.True(popup.gameObject.activeSelf);
        Assert.False(LayersShown());
        // The tap also stores the zone's scene in the static sceneToGo.
        Assert.Equal("SceneJungle", UiInventoryButtons.sceneToGo);
        // Expected to read Jungle for the area id jungle with English, the language GameTest sets.
        Assert.Equal("Jungle", title.text);
        Assert.Equal("111100000100", Shown());
        Assert.Equal("1/10", found.text);
        Assert.Equal(Color.green, cristal.color);

        popup.Close();
        Assert.False(popup.gameObject.activeSelf);
        Assert.True(LayersShown());
    }

    [Theory]
    [InlineData(-1, false, false)]
    [InlineData(0, false, true)]
    [InlineData(-1, true, true)]
    public void GemIsHiddenUntilTheAreasQuizHasAStar(int quiz, bool quizzTest, bool shown)
    {
        // Only slot 2, the quiz, counts: a score of 0 or more, or a quiz-test zone, shows the gem.
        Save.D_StarsSet("jungle", quiz, 2);
        Zone(quizzTest);
        EngineHost.Frame();
        Assert.Equal(shown, gem.activeSelf);
    }

    [Theory]
    [InlineData(-1, -1, -1, "000000000000")]
    [InlineData(1, -1, 0, "110000100100")]
    [InlineData(-1, 2, 1, "000111110110")]
    [InlineData(2, 2, 2, "111111111111")]
    public void GameAndGlobalStarsFollowTheScores(int game1, int game2, int quiz, string shown)
    {
        Zone();
        // The zone belongs to jungle, but Open shows whichever area it is given, here sea.
        Save.D_StarsSet("sea", game1, 0);
        Save.D_StarsSet("sea", game2, 1);
        Save.D_StarsSet("sea", quiz, 2);
        popup.Open("sea", Color.blue);
        Assert.Equal(shown, Shown());
    }

    [Fact]
    public void CrystalIsTintedOnlyForAnEarnedGemAndFoundObjectsAreCounted()
    {
        Zone();
        Save.diamondsAdd("jungle");
        // Of the two writes for sea, only the one with value 1 counts, giving 1/10; opening jungle
        // first shows that its green tint does not carry over to sea.
        Save.D_HiddenObjectsSet("sea", 0, 0);
        Save.D_HiddenObjectsSet("sea", 1, 9);
        popup.Open("jungle", Color.green);
        popup.Close();
        popup.Open("sea", Color.blue);
        Assert.Equal(Color.white, cristal.color);
        Assert.Equal("1/10", found.text);
    }

    [Fact]
    public void LockedZoneAsksToBuyAndAnOpenMenuBlocksTheTap()
    {
        var purchasePopup = Hidden("PurchasePopup");
        var lockEnv = Obj("Lock");
        // The manager lists no unlockable zones; the zone reaches it only through its own
        // purchaseManager field.
        var purchase = Make<PurchaseUIManager>("Purchase", "unlockableZones", new mapTransition[0], "purchasePopup", purchasePopup,
            "priceText", Obj("Price").AddComponent<Text>());
        var zone = Zone(lockEnv: lockEnv, purchase: purchase);
        EngineHost.Frame();

        // While its lock is shown, a tap opens the purchase popup instead of the area popup.
        Tap(Centre);
        Assert.True(purchasePopup.activeSelf);
        Assert.False(popup.gameObject.activeSelf);

        // Once unlocked, an open menu is what blocks the tap, and sceneToGo stays at the null
        // GameTest set.
        zone.UnlockZone(true);
        Assert.False(lockEnv.activeSelf);
        UiInventoryButtons.menuOpen = true;
        Tap(Centre);
        Assert.False(popup.gameObject.activeSelf);
        Assert.Null(UiInventoryButtons.sceneToGo);
    }

    [Fact]
    public void QuizTestZoneClearsTheLastGameSavesAndLoadsItsScene()
    {
        var loading = Obj("Loading");
        var spinner = Obj("Spinner", loading.transform);
        Set(loading.AddComponent<LoadingSpinner>(), "spinner", spinner);
        // Set to a quiz so the tap can be seen to reset it to NoMiniGame in the single save.
        Save.LastGame = PlayerSave.LastGameType.Quizz;
        Zone(quizzTest: true);
        EngineHost.Frame();

        // A quiz-test zone skips the popup and loads its scene behind the spinner; the load
        // completes on the next frame.
        Tap(Centre);
        Assert.False(popup.gameObject.activeSelf);
        Assert.True(spinner.activeSelf);
        Assert.Equal(PlayerSave.LastGameType.NoMiniGame, Save.SaveList.Single().lastGame);
        EngineHost.Frame();
        Assert.Equal("SceneJungle", SceneManager.GetActiveScene().name);
        Assert.False(spinner.activeSelf);
    }

    [Theory]
    [InlineData(9, false)]
    [InlineData(10, true)]
    public void HalosAndTransitionNeedTenGems(int gems, bool on)
    {
        // Adds gems to the first so-many of ten areas: nine leaves the halos off and the zone
        // disabled, ten turns both on.
        foreach (string area in new[] { "jungle", "mangrove", "sea", "fleuve", "plage", "mountain", "urbain", "eolienne", "braconnier", "tropical_forest" }.Take(gems))
        {
            Save.diamondsAdd(area);
        }
        var halos = Obj("Halos");
        var zone = Zone();
        Make<ActivationMap>("Activation", "halos", halos, "transition", zone);
        EngineHost.Frame();
        Assert.Equal(on, halos.activeSelf);
        Assert.Equal(on, zone.enabled);
    }

    // The purchase popups, a locked zone listed for unlocking, the confirm popup and the settings.
    (GameObject lockEnv, GameObject thanks, GameObject restored, Text price, ConfirmBuyGamePopup confirm) Shop()
    {
        var lockEnv = Obj("Lock");
        var purchase = Make<PurchaseUIManager>("Purchase", "purchasePopup", Obj("PurchasePopup"), "purchaseQuestionPopup", Obj("Question"),
            "thankYouPopup", Hidden("Thanks"), "priceText", Obj("Price").AddComponent<Text>());
        // Set after Make because the zone needs the manager, and the manager's list needs the
        // zone.
        Set(purchase, "unlockableZones", new[] { Zone(lockEnv: lockEnv, purchase: purchase) });
        var restored = Hidden("Restored");
        // Holds the restored popup, which a paid purchase is expected to show together with the
        // thank-you popup.
        Make<SettingsMenu>("Settings", "m_purchaseRestoredPopup", restored);
        var confirm = Make<ConfirmBuyGamePopup>("Confirm", "purcharseUIManager", purchase, "result", Obj("Answer").AddComponent<InputField>());
        EngineHost.Frame();
        // The thank-you popup and price text are read back from the manager rather than kept from
        // the Make call.
        return (lockEnv, EngineHost.GetField<GameObject>(purchase, "thankYouPopup"), restored, EngineHost.GetField<Text>(purchase, "priceText"), confirm);
    }

    [Fact]
    public void GameIsBoughtOnlyWhenTheStorePays()
    {
        var shop = Shop();
        // The lock is expected hidden after start-up; turning it back on lets the test see a paid
        // purchase hide it.
        Assert.False(shop.lockEnv.activeSelf);
        Assert.Equal(StandaloneStore.Price, shop.price.text);
        shop.lockEnv.SetActive(true);
        EngineHost.GetField<InputField>(shop.confirm, "result").text = "74";

        // With no payment queued, the right answer still leaves everything locked: no popups, no
        // GameUnlocked pref.
        shop.confirm.CheckAnswer();
        Assert.False(shop.thanks.activeSelf || shop.restored.activeSelf || PlayerPrefs.HasKey("GameUnlocked"));
        Assert.True(shop.lockEnv.activeSelf);

        // PayNextPurchase makes the next purchase succeed. Afterwards the purchase popups are no
        // longer found by GameObject.Find, which sees only active objects, and GameUnlocked is
        // stored as 1.
        StandaloneStore.PayNextPurchase();
        shop.confirm.CheckAnswer();
        Assert.True(shop.thanks.activeSelf && shop.restored.activeSelf);
        Assert.False(GameObject.Find("PurchasePopup") || GameObject.Find("Question") || shop.lockEnv.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("GameUnlocked"));
    }

    [Theory]
    [InlineData("74", 1)]
    [InlineData("75", 0)]
    public void OnlyTheAnswer74TriesToBuy(string answer, int tries)
    {
        var shop = Shop();
        int calls = 0;
        // Counts onPurchaseDone calls, paid or not, to tell whether a purchase was tried at all.
        IAPManager.Instance.onPurchaseDone.AddListener((id, paid) => calls++);
        EngineHost.GetField<InputField>(shop.confirm, "result").text = answer;
        shop.confirm.CheckAnswer();
        Assert.Equal(tries, calls);
    }

    [Fact]
    public void BuyingBeforeTheStoreIsSetUpFailsAtOnce()
    {
        // Starting from null makes the check also prove the callback ran, since Assert.False fails
        // on a null bool?.
        bool? paid = null;
        IAPManager.Instance.onPurchaseDone.AddListener((id, p) => paid = p);
        // No Shop is built here; the callback is expected to report unpaid within this call.
        IAPManager.BuyProductID(PurchaseUIManager.UNLOCK_GAME);
        Assert.False(paid);
    }
}
