/*
 * Drives ClothManager through a character built from plain Image objects, checking the sprites,
 * colours, saved PlayerSave values and panel visibility it leaves behind. Most tests write any
 * state they need into PlayerSave, then call Build, which wires the images into the manager and
 * runs one frame so the character is dressed from the save. The last test checks a single
 * ButtonKnowIfItIsUnlocked on its own.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ClothTests : GameTest
{
    private ClothManager cloth;
    private Text nameText;
    private Image[] skin, hair, chest, head, others;
    private Image face, eyes, gauntlet, pant, neck;
    private GameObject[] tabs, colorTabs;
    private Animator tuto;

    public ClothTests() : base("SceneCloth") { }

    /// <summary>
    /// Makes count new objects with an Image each; names restart at Image0 on every call, so names
    /// alone don't tell the groups apart.
    /// </summary>
    private static Image[] Images(int count) => Enumerable.Range(0, count).Select(i => Obj("Image" + i).AddComponent<Image>()).ToArray();

    /// <summary>
    /// Joins sprite names with spaces; an image with no sprite adds an empty entry, since
    /// string.Join writes null as nothing.
    /// </summary>
    private static string Names(params Image[] images) => string.Join(" ", images.Select(i => i.sprite?.name));

    /// <summary>
    /// One digit per panel, 1 when active: "000010" means only the fifth of six is shown.
    /// </summary>
    private static string Shown(GameObject[] panels) => string.Concat(panels.Select(p => p.activeSelf ? 1 : 0));

    /// <summary>
    /// Takes 0 to 255 channels, the scale PlayerSave stores, and gives an opaque Color, so C(255,
    /// 224, 189) is about (1, 0.878, 0.741, 1).
    /// </summary>
    private static Color C(float r, float g, float b) => new Color(r / 255f, g / 255f, b / 255f, 1);

    private void Build()
    {
        nameText = Obj("Name").AddComponent<Text>();
        nameText.gameObject.AddComponent<InputField>();
        (skin, hair, chest, head, others) = (Images(8), Images(2), Images(5), Images(4), Images(3));
        (face, eyes, gauntlet, pant, neck) = (Images(1)[0], Images(1)[0], Images(1)[0], Images(1)[0], Images(1)[0]);
        // The extra images start with two man sprites and one "transp", so the gender test can see
        // the _man suffix change on the first two while "transp" stays.
        string[] sceneSprites = { "ruins_pant_man", "skin_legs_man", "transp" };
        for (int i = 0; i < 3; i++)
        {
            others[i].sprite = new Sprite { name = sceneSprites[i] };
        }
        tabs = Enumerable.Range(0, 6).Select(i => Obj("Tab" + i)).ToArray();
        colorTabs = Enumerable.Range(0, 3).Select(i => Obj("Color" + i)).ToArray();
        tuto = Obj("Tuto").AddComponent<Animator>();
        cloth = Make<ClothManager>("ClothManager", "textNom", nameText, "skin", skin, "hair", hair,
            "everyOthersImageForPersonalizeScene", others, "face", face, "eyes", eyes, "contentsSliderCloth", tabs,
            "contentColorButtons", colorTabs, "chestRenderer", chest, "headRenderer", head, "gauntletRenderer", gauntlet,
            "pantRenderer", pant, "neckRenderer", neck, "tutorielAnimator", tuto, "source", Obj("Audio").AddComponent<AudioSource>());
        // One frame lets the manager's start-up code run, so the character is already dressed from
        // the save when Build returns.
        EngineHost.Frame();
    }

    [Theory]
    [InlineData("SceneMainScreen", true)]
    [InlineData("env_jungle", false)]
    public void StartDressesTheSavedCharacter(string lastEnv, bool tutorial)
    {
        // The last environment decides the tutorial: coming from SceneMainScreen sets the "show"
        // trigger, coming from env_jungle does not.
        PlayerSave.Instance.lastEnvSet(lastEnv);
        PlayerSave.Instance.hairColorSet(1, 2, 3);
        Build();
        Assert.Equal("Leo", nameText.GetComponent<InputField>().text);
        // Skin and eyes come out in these starting colours, while hair takes the 1, 2, 3 saved
        // before Build.
        Assert.Equal(C(255, 224, 189), skin[6].color);
        Assert.Equal(C(1, 2, 3), hair[1].color);
        Assert.Equal(C(64, 96, 160), eyes.color);
        Assert.Equal("skin_legs_man skin_chest_man skin_right_up_man skin_left_up_man skin_head_man skin_left_down_man skin_right_down_man eyes_man skin_head_front_man",
            Names(skin.Append(face).ToArray()));
        // Five chest, four head, then pant, gauntlet and neck; gauntlet and neck show "transp", so
        // nothing is worn there on a fresh save.
        Assert.Equal("ruins_chest_man ruins_cloth_left_up_man ruins_cloth_right_up_man ruins_cloth_left_down_man ruins_cloth_right_down_man "
            + "ruins_head_hair_front_man ruins_head_hair_back_man ruins_head_front_man ruins_head_back_man ruins_pant_man transp transp",
            Names(chest.Concat(head).Append(pant).Append(gauntlet).Append(neck).ToArray()));
        Assert.Equal(tutorial, tuto.IsTriggerSet("show"));
    }

    [Fact]
    public void GenderIsSavedAtOnceAndSpritesAndTabThreeFollow()
    {
        Build();
        // For a man, content 3 opens the fifth panel; after the switch to woman the fourth panel
        // is open, and content 5 opens the sixth.
        cloth.ChangeTheClothSliderContent(3);
        Assert.Equal("000010", Shown(tabs));
        cloth.changeMyGender("woman");
        // Clearing the private singleton makes the next PlayerSave.Instance a new object, so the
        // check reads the stored gender rather than the one in memory.
        typeof(PlayerSave).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Assert.Equal("woman", PlayerSave.Instance.genderGet());
        // Sprite names swap _man for _woman, e.g. the first extra image goes from ruins_pant_man
        // to ruins_pant_woman, while "transp" stays.
        Assert.Equal("skin_legs_woman eyes_woman skin_head_front_woman ruins_cloth_right_down_woman ruins_head_back_woman ruins_pant_woman ruins_pant_woman skin_legs_woman transp",
            Names(skin[0], skin[7], face, chest[4], head[3], pant, others[0], others[1], others[2]));
        Assert.Equal("000100", Shown(tabs));
        cloth.changeMyGender("man");
        Assert.Equal("ruins_pant_man skin_legs_man transp", Names(others));
        cloth.ChangeTheClothSliderContent(5);
        Assert.Equal("000001", Shown(tabs));
    }

    [Fact]
    public void PicksLandInTheSaveAndAccessoriesComeOffWhenPickedAgain()
    {
        Build();
        string[] types = { "chest", "pant", "head", "gauntlet", "accessory_chest" }, second = { "ruins", "ruins", "ruins", "jungle", "jungle" };
        string Saved() => string.Join(" ", new[] { "actualChest", "actualPant", "actualHead", "actualGauntlet", "actualNeck" }
            .Select(k => PlayerSave.Instance.D_ActualClothGet()[k]));
        for (int i = 0; i < 5; i++)
        {
            cloth.ChangeTypeOfCloth(types[i]);
            cloth.changeActualCloth("jungle");
        }
        Assert.Equal("jungle jungle jungle jungle jungle", Saved());
        for (int i = 0; i < 5; i++)
        {
            cloth.ChangeTypeOfCloth(types[i]);
            cloth.changeActualCloth(second[i]);
        }
        cloth.ChangeTypeOfCloth("shoes");
        cloth.changeActualCloth("jungle");
        // Picking the worn area again takes gauntlet and accessory off to "transp", a different
        // area replaces chest, pant and head, and the "shoes" pick changes none of these five.
        Assert.Equal("ruins ruins ruins transp transp", Saved());
        Assert.Equal("ruins_chest_man ruins_pant_man ruins_head_hair_front_man transp transp", Names(chest[0], pant, head[0], gauntlet, neck));
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void BlueSliderColoursTheOpenTabAndSavesIt(int tab)
    {
        Build();
        // Reads skinColorGet, hairColorGet or eyeColorGet by tab index, each giving red, green and
        // blue on a 0 to 255 scale.
        float[] Saved(int t) => (float[])typeof(PlayerSave).GetMethod(new[] { "skinColorGet", "hairColorGet", "eyeColorGet" }[t]).Invoke(PlayerSave.Instance, null);
        Image target = new[] { skin[0], hair[0], eyes }[tab];
        Color before = target.color, skinBefore = skin[7].color;
        cloth.ChangeColorContent(tab);
        Assert.Equal("100010001".Substring(tab * 3, 3), Shown(colorTabs));
        cloth.ChangeRColor(10);
        cloth.ChangeGColor(20);
        // Red and green alone leave the colour as it was; the blue change repaints with all three,
        // here C(10, 20, 30).
        Assert.Equal(before, target.color);
        cloth.changeSkinColor(30);
        Assert.Equal(C(10, 20, 30), target.color);
        Assert.Equal(skinBefore, skin[7].color);
        Assert.Equal(new float[] { 10, 20, 30 }, Saved(tab));
        // The next tab starts from its own saved red and green.
        int next = (tab + 1) % 3;
        float[] kept = Saved(next);
        cloth.ChangeColorContent(next);
        cloth.changeSkinColor(40);
        Assert.Equal(new[] { kept[0], kept[1], 40 }, Saved(next));
    }

    [Theory]
    [InlineData("Zoe", "Zoe")]
    [InlineData("", "Leo")]
    public void NameIsSavedUnlessEmpty(string typed, string saved)
    {
        Build();
        nameText.text = typed;
        cloth.changeMyName();
        // An empty name leaves "Leo" saved; both rows set the tutorial's "hide" trigger.
        Assert.Equal(saved, PlayerSave.Instance.nameGet());
        Assert.True(tuto.IsTriggerSet("hide"));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void LockedClothButtonIsGreyedAndDisabled(bool unlocked)
    {
        PlayerSave.Instance.D_UnlockedClothSet("jungle", 2, unlocked);
        var lockCheck = Make<ButtonKnowIfItIsUnlocked>("ClothButton", "area", "jungle", "number", 2);
        var button = lockCheck.gameObject.AddComponent<Button>();
        Image self = lockCheck.gameObject.AddComponent<Image>(), icon = Obj("Icon", lockCheck.transform).AddComponent<Image>();
        Image[] inner = { icon, Obj("A", icon.transform).AddComponent<Image>(), Obj("B", icon.transform).AddComponent<Image>() };
        EngineHost.Frame();
        Assert.Equal(unlocked, button.enabled);
        // Locked, the button's own image turns dark grey at half alpha and the icon with its two
        // children dark grey at full alpha; unlocked, all stay white.
        Assert.Equal(unlocked ? Color.white : new Color(0.2f, 0.2f, 0.2f, 0.5f), self.color);
        Assert.All(inner, i => Assert.Equal(unlocked ? Color.white : new Color(0.2f, 0.2f, 0.2f, 1), i.color));
    }
}
