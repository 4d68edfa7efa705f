/*
 * Drives the character customisation screen. Start reads gender, skin, hair and eye colours and
 * the equipped clothes from PlayerSave, then loads sprites from Resources/Cloth by names built as
 * item, part and gender. UI callbacks change the cloth category, swap the equipped chest, pant or
 * head, and toggle the gauntlet and neck accessories, keeping savedCloth in step. Tab switches and
 * RGB editing go through the shared actualColor array, whose blue callback applies and saves the
 * colour. Changing gender saves, reloads every sprite and reapplies the current tab.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ClothManager : MonoBehaviour
{
    #region For TheCharacter

    [SerializeField]
    private Text textNom;
 
    [SerializeField]
    private Image[] skin, hair, everyOthersImageForPersonalizeScene;
    [SerializeField]
    private Image face, eyes;
    /// <summary>
    /// This is the RGB triple being edited, with components from 0 to 255; ChangeColorContent picks
    /// which saved colour it holds and the three slider callbacks write into it.
    /// </summary>
    private float[] actualColor;
    [SerializeField]
    private GameObject[] contentsSliderCloth, contentColorButtons;
    [SerializeField]
    private string TypeOfCloth;
    private string myGender;
    /// <summary>
    /// The keys read are actualChest, actualHead, actualGauntlet, actualNeck and actualPant; if any
    /// is missing, changeAllMyCharacter throws KeyNotFoundException.
    /// </summary>
    public Dictionary<string, string> savedCloth;
    [SerializeField]
    private Image[] chestRenderer, headRenderer;
    private Chest actualChest;
    private Head actualHead;
    private SkinStruct mySkin;

    private string actualGauntlet, actualNeck, actualEaring, actualPant;


    [SerializeField]
    private Image gauntletRenderer, pantRenderer, neckRenderer;

    /// <summary>
    /// The last tab index is remembered so changeMyGender can reapply it.
    /// </summary>
    private int currentContentCloth;

    [SerializeField]
    private Animator tutorielAnimator;

    #endregion

    [SerializeField]
    AudioSource source;
    [SerializeField]
    AudioClip tabClick, changeClothSound, colorSound;

    private float actualHairColor;
    private float actualEyeColor;


    public void Start()
    {
        // The name field is optional; when it is present it is prefilled with the saved name.
        if (textNom != null)
        {
            textNom.GetComponent<InputField>().text = PlayerSave.Instance.nameGet();
        }
        changeAllMyCharacter();
        // The tutorial is shown only when SceneCloth is entered straight from the main screen.
        if (SceneManager.GetActiveScene().name == "SceneCloth" && PlayerSave.Instance.lastEnvGet() == "SceneMainScreen")
        {
            tutorielAnimator.SetTrigger("show");
        }

    }
    /// <summary>
    /// myGender is set first because ChangerSpriteOfTheOthers and every sprite path below depend on
    /// it.
    /// </summary>
    void changeAllMyCharacter()
    {
        myGender = PlayerSave.Instance.genderGet();
        ChangerSpriteOfTheOthers();

        actualColor = PlayerSave.Instance.skinColorGet();
        // Stored floats are cast to bytes, so fractions are dropped: 127.9 becomes 127.
        Color appColor = new Color32((byte)actualColor[0], (byte)actualColor[1], (byte)actualColor[2], 255);

        for (int i = 0; i < skin.Length; i++)
        {
            skin[i].color = appColor;
        }

        actualColor = PlayerSave.Instance.hairColorGet();
        appColor = new Color32((byte)actualColor[0], (byte)actualColor[1], (byte)actualColor[2], 255);
        foreach (Image h in hair)
        {
            h.color = appColor;
        }

        savedCloth = PlayerSave.Instance.D_ActualClothGet();
        mySkin = new SkinStruct(PlayerSave.Instance.genderGet());
        actualChest = new Chest(savedCloth["actualChest"]);
        actualHead = new Head(savedCloth["actualHead"]);
        actualGauntlet = savedCloth["actualGauntlet"];
        actualNeck = savedCloth["actualNeck"];
        actualPant = savedCloth["actualPant"];


        mySkin.assignTheSprites(skin, myGender, face);
        actualChest.assignTheSprites(chestRenderer, myGender);
        actualHead.assignTheSprites(headRenderer, myGender);
        // "transp" marks an empty slot and loads the plain Cloth/transp sprite instead of a
        // gendered name.
        if (actualGauntlet != "transp")
            gauntletRenderer.sprite = Resources.Load<Sprite>("Cloth/" + actualGauntlet + "_accessory_right_" + myGender);
        else
            gauntletRenderer.sprite = Resources.Load<Sprite>("Cloth/" + "transp");
        if (actualNeck != "transp")
            neckRenderer.sprite = Resources.Load<Sprite>("Cloth/" + actualNeck + "_accessory_chest_" + myGender);
        else
            neckRenderer.sprite = Resources.Load<Sprite>("Cloth/" + "transp");
        // Pants have no empty case, so a gendered pant sprite is always loaded.
        pantRenderer.sprite = Resources.Load<Sprite>("Cloth/" + actualPant + "_pant_" + myGender);

        actualColor = PlayerSave.Instance.eyeColorGet();
        appColor = new Color32((byte)actualColor[0], (byte)actualColor[1], (byte)actualColor[2], 255);
        eyes.color = appColor;
    }

    void ChangerSpriteOfTheOthers()
    {
        // This runs only when more than two images are assigned. "woman" is tested before "_man"
        // so "shirt_woman" with gender "man" becomes "shirt_man", and "tee_man" with gender
        // "woman" becomes "tee_woman". The loaded sprite names keep the gender, so the next swap
        // still matches.
        if(everyOthersImageForPersonalizeScene.Length > 2)
        {
            for(int i = 0; i < everyOthersImageForPersonalizeScene.Length; i++)
            {
                string appString = everyOthersImageForPersonalizeScene[i].sprite.name;
                if (appString.Contains("woman")) { appString = appString.Replace("woman", myGender);}
                else if (appString.Contains("_man")) { appString = appString.Replace("_man", "_" + myGender); }
                everyOthersImageForPersonalizeScene[i].sprite = Resources.Load<Sprite>("Cloth/" + appString);
            }
        }
    }

    public void ChangeTypeOfCloth(string _typeOfCloth)
    {
        TypeOfCloth = _typeOfCloth;
    }

    public void changeActualCloth(string env_Name)
    {
        // The sound plays even if TypeOfCloth matches no case, in which case nothing else changes.
        source.PlayOneShot(changeClothSound);
        switch (TypeOfCloth)
        {
            case "chest":
                actualChest.chest = env_Name;
                savedCloth["actualChest"] = env_Name;
                actualChest.assignTheSprites(chestRenderer, myGender);
                break;
            case "pant":
                actualPant = env_Name;
                savedCloth["actualPant"] = env_Name;
                pantRenderer.sprite = Resources.Load<Sprite>("Cloth/" + actualPant + "_pant_" + myGender);
                break;
            case "head":
                actualHead.head = env_Name;
                savedCloth["actualHead"] = env_Name;
                actualHead.assignTheSprites(headRenderer, myGender);
                break;
            case "gauntlet":
                // Picking the accessory already worn removes it by setting "transp"; picking
                // another one replaces it.
                if(actualGauntlet == env_Name)
                {
                    actualGauntlet = "transp";
                    savedCloth["actualGauntlet"] = "transp";
                    gauntletRenderer.sprite = Resources.Load<Sprite>("Cloth/transp");
                }
                else
                {
                    actualGauntlet = env_Name;
                    savedCloth["actualGauntlet"] = env_Name;
                    gauntletRenderer.sprite = Resources.Load<Sprite>("Cloth/" + actualGauntlet + "_accessory_right_" + myGender);
                }
                break;
            case "accessory_chest":
                // This uses the same toggle as the gauntlet, but for the chest accessory stored as
                // actualNeck.
                if(actualNeck == env_Name)
                {
                    actualNeck = "transp";
                    savedCloth["actualNeck"] = "transp";
                    neckRenderer.sprite = Resources.Load<Sprite>("Cloth/transp");
                }
                else
                {
                    actualNeck = env_Name;
                    savedCloth["actualNeck"] = env_Name;
                    neckRenderer.sprite = Resources.Load<Sprite>("Cloth/" + actualNeck + "_accessory_chest_" + myGender);
                }
                break;
        }
    }

    public void ChangeTheClothSliderContent(int index)
    {
        source.PlayOneShot(tabClick);
        currentContentCloth = index;
        // With index 3, tab 3 or 4 is shown according to gender and all other tabs are hidden.
        // With index 0, 1, 2 or 5, only that tab is shown and tab 4 is hidden through the index !=
        // 3 check.
        for (int i = 0; i < 6; i++)
        {
            if (i == index)
            {
                if(index != 3)
                    contentsSliderCloth[i].SetActive(true);
                else
                {
                    if (myGender == "woman")
                    {
                        contentsSliderCloth[3].SetActive(true);
                        contentsSliderCloth[4].SetActive(false);
                    }
                    else
                    {
                        contentsSliderCloth[3].SetActive(false);
                        contentsSliderCloth[4].SetActive(true);
                    }
                }
            }
            else
            {
                if(i != 4)
                contentsSliderCloth[i].SetActive(false);
                if(index != 3)
                contentsSliderCloth[4].SetActive(false);
            }
        }
    }

    public void ChangeColorContent(int index)
    {
        // A fresh array is taken from the save: 0 for skin, 1 for hair, 2 for eyes. Only the panel
        // with the same index is left active, and changeSkinColor checks it to decide where the
        // colour goes.
        actualColor = new[] { PlayerSave.Instance.skinColorGet(), PlayerSave.Instance.hairColorGet(), PlayerSave.Instance.eyeColorGet() }[index];
        for (int i = 0; i < 3; i++)
        {
            if(i == index)
            contentColorButtons[i].SetActive(true);
            else
            contentColorButtons[i].SetActive(false);
        }
    }

    /// <summary>
    /// Red and green are only stored; nothing shows until the blue callback runs.
    /// </summary>
    public void ChangeRColor(float r)
    {
        actualColor[0] = r;
    }
    public void ChangeGColor(float g)
    {
        actualColor[1] = g;
    }
    /// <summary>
    /// Despite its name, this applies the colour to whichever panel is active (skin, hair or eyes)
    /// and saves it through the matching setter.
    /// </summary>
    public void changeSkinColor(float b)
    {
        actualColor[2] = b;
        source.PlayOneShot(colorSound);
        Color appColor = new Color32((byte)actualColor[0], (byte)actualColor[1], (byte)actualColor[2], 255);
        if (contentColorButtons[0].activeSelf == true)
        {
            PlayerSave.Instance.skinColorSet(actualColor[0], actualColor[1], actualColor[2]);
            for (int i = 0; i < skin.Length; i++)
            {
                // Skin images whose sprite name contains "eyes" are skipped; SkinStruct gives
                // skin[7] the eyes sprite.
                if(skin[i].GetComponent<Image>().sprite.name.Contains("eyes") == false)
                    skin[i].color = appColor;
            }
        }
        else if (contentColorButtons[1].activeSelf == true)
        {
            PlayerSave.Instance.hairColorSet(actualColor[0], actualColor[1], actualColor[2]);
            for (int i = 0; i < hair.Length; i++)
            {
                hair[i].color = appColor;
            }
        }
        else if (contentColorButtons[2].activeSelf == true)
        {
            PlayerSave.Instance.eyeColorSet(actualColor[0], actualColor[1], actualColor[2]);
            eyes.color = appColor;
        }
    }

    public void changeMyName()
    {
        // An empty name is not saved, but the tutorial is hidden in either case.
        if (textNom != null && textNom.text != string.Empty)
        {
            PlayerSave.Instance.nameSet(textNom.text);
        }
        tutorielAnimator.SetTrigger("hide");
    }


    /// <summary>
    /// The gender is saved and persisted before the reload; reapplying the current tab then shows
    /// the matching woman or man variant of tab 3.
    /// </summary>
    public void changeMyGender(string newGender)
    {
        source.PlayOneShot(tabClick);
        myGender = newGender;
        PlayerSave.Instance.genderSet(myGender);
        PlayerSave.Instance.SaveDatas();
        changeAllMyCharacter();
        ChangeTheClothSliderContent(currentContentCloth);
    }

    #region Infos

    /// <summary>
    /// The renderer array needs five entries in this order: chest, cloth left up, right up, left
    /// down, right down.
    /// </summary>
    public struct Chest
    {
        public string chest;
        public Chest(string actualChest)
        {
            chest = actualChest;
        }
        public void assignTheSprites(Image[] _chestRenderer, string _mygender)
        {
            _chestRenderer[0].sprite = Resources.Load<Sprite>("Cloth/" + chest + "_chest_" + _mygender);
            _chestRenderer[1].sprite = Resources.Load<Sprite>("Cloth/" + chest + "_cloth_left_up_" + _mygender);
            _chestRenderer[2].sprite = Resources.Load<Sprite>("Cloth/" + chest + "_cloth_right_up_" + _mygender);
            _chestRenderer[3].sprite = Resources.Load<Sprite>("Cloth/" + chest + "_cloth_left_down_" + _mygender);
            _chestRenderer[4].sprite = Resources.Load<Sprite>("Cloth/" + chest + "_cloth_right_down_" + _mygender);
        }
    }

    /// <summary>
    /// The renderer array needs four entries in this order: hair front, hair back, head front, head
    /// back.
    /// </summary>
    public struct Head
    {
        public string head;

        public Head(string actualHead)
        {
            head = actualHead;
        }

        public void assignTheSprites(Image[] _headRenderer, string _mygender)
        {
            _headRenderer[0].sprite = Resources.Load<Sprite>("Cloth/" + head + "_head_hair_front_" + _mygender);
            _headRenderer[1].sprite = Resources.Load<Sprite>("Cloth/" + head + "_head_hair_back_" + _mygender);
            _headRenderer[2].sprite = Resources.Load<Sprite>("Cloth/" + head + "_head_front_" + _mygender);
            _headRenderer[3].sprite = Resources.Load<Sprite>("Cloth/" + head + "_head_back_" + _mygender);
        }
    }

    public struct SkinStruct
    {
        public string _skin;
        public SkinStruct(string actualGender)
        {
            _skin = actualGender;
        }
        /// <summary>
        /// The skin array needs eight entries: 0 legs, 1 chest, 2 right up, 3 left up, 4 head, 5
        /// left down, 6 right down, 7 eyes. The face image is passed separately.
        /// </summary>
        public void assignTheSprites(Image[] _skin, string _mygender, Image _face)
        {
            _skin[0].sprite = Resources.Load<Sprite>("Cloth/" + "skin_legs_" + _mygender);
            _skin[4].sprite = Resources.Load<Sprite>("Cloth/" + "skin_head_" + _mygender);
            _skin[1].sprite = Resources.Load<Sprite>("Cloth/" + "skin_chest_" + _mygender);
            _face.sprite = Resources.Load<Sprite>("Cloth/" + "skin_head_front_" + _mygender);

            _skin[5].sprite = Resources.Load<Sprite>("Cloth/" + "skin_left_down_" + _mygender);
            _skin[3].sprite = Resources.Load<Sprite>("Cloth/" + "skin_left_up_" + _mygender);
            _skin[6].sprite = Resources.Load<Sprite>("Cloth/" + "skin_right_down_" + _mygender);
            _skin[2].sprite = Resources.Load<Sprite>("Cloth/" + "skin_right_up_" + _mygender);
            _skin[7].sprite = Resources.Load<Sprite>("Cloth/" + "eyes_" + _mygender);
        }

    }
    #endregion
}
