using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Object = System.Object;

public class DialogueArea : DialogueManagerArea
{
    // pour les persos habillés supplémentaires sur la map
    [Header("Unlock Skin anim")]
    [SerializeField]
    private Image[] clothToChangeHisGender;
    [SerializeField]
    private Animator unlockAnim;
    // jsp chipoter dans les sauvegardes de l'inventaire
    [Header("Textes inventaire")]
    [SerializeField]
    private Text diamondsNumber;
    [SerializeField]
    private Text gamePlayed;



    /// <summary>
    /// Awake runs before Start, so the anchors are in place before DragManager.Start and any save
    /// reads them.
    /// </summary>
    void Awake()
    {
        // tu met la camera dans la pos défini dans le playersave (si il y en a plusieurs c'est parce qu'un mini jeu rend la camera avec un vector3)
        if (cameraPositionInArea.Length > 1)
        {
            for (int i = 0; i < cameraPositionInArea.Length; i++)
            {
                cameraPositionInArea[i].transform.position = new Vector3(PlayerSave.Instance.cameraPositionGet(area)[0], PlayerSave.Instance.cameraPositionGet(area)[1], cameraPositionInArea[i].transform.position.z);
            }
        }
    }
    void Start()
    {
        // active l'inventaire du nombre des gemmes si il est écrit dans le prefab
        if (diamondsNumber != null)
        {
          ChangeNumberOfDiamonds();
        }
        // active l'inventaire du nombre de jeu quelconque si il est écrit dans le prefab
        if (gamePlayed != null) 
        {
            NumberOfGamePlayed();
        }
        // récupère le genre du player
        myActualGender = PlayerSave.Instance.genderGet();

        // change les sprite des personnages qui adapte leurs usages au genre du player
        if (!InTheTutoriel)
        {
            ChangerSpriteOfTheOthers();
        }
        // cache l'UI et charge les dialogue en clair
        UnShowDialogue();
        loadTheCsv();
        // Le dialogue de chalenge et démarer
        keyWanted = letterForTheArea;
        // inDialogue pour du boulot d'un autre (enfin moi dans un autre script)
        DialogManager.inDialogue = true;
    }

    /// <summary>
    /// While inDialogue is true and nothing is loaded, the dialogue for keyWanted is fetched.
    /// Otherwise clicks advance lines.
    /// </summary>
    void Update()
    {
        if (!inDialogue)
        {
            UnShowDialogue();
        }
        else
        {
            if (!csvCharged)
            {
                SearchADialogue(keyWanted);
            }
            ChangeDialogue();
        }
    }
    //lance le dialogue ou en est le joueur
    public void Dialog(string keyYouWant)
    {
        DialogManager.inDialogue = true;
        SearchADialogue(keyYouWant);
    }
    //fonction posée pour les parties qui se lancent à la suite comme
    //part 1 dans le dialogue quiz: je met save la cam puis je dit de save les datas pour le next game puis je load le mini jeu avec le (SceneMapPrincipale) puis je vais pencher les parties, load avec la sauvegarde avec un awake ou start où il faut qui active les dialogues precedents puis qui passe à la suivante , je met save la cam puis je dit de save les datas pour le next game puis je load le mini jeu avec le (SceneMapPrincipale)
    public void quitToMenu()
    {
        PlayerSave.Instance.cameraPositionSet(cameraPositionInArea[0].transform.position, area);
        PlayerSave.Instance.SaveDatas();
        SceneManager.LoadScene("SceneMapPrincipale");
    }
    // pour lancer l'annimation de dévérouillage des vétements de genre
    public void EndUnlockAnim()
    {
        unlockAnim.SetTrigger("FinishUnlock");
    }

    // ne pas oublier
    public void ChangeNumberOfDiamonds()
    {
        diamondsNumber.text = LocalizationManager.GetTermTranslation("gemmes_obtenues") + PlayerSave.Instance.diamondsGet() + "/10";

    }
    public void NumberOfGamePlayed()
    {
        int j = 0;
        // Counts the three mini-games of this area that have at least one star, for example
        // "GameFinished2/3".
        for (int i = 0; i < 3; i++)
        {
            if (PlayerSave.Instance.D_StarsGet(area, i) > 0)
            {
                j += 1;
            }

        }
        gamePlayed.text = LocalizationManager.GetTermTranslation("GameFinished") + j + "/3";

    }
    private void ChangerSpriteOfTheOthers()
    {
        string myGender = PlayerSave.Instance.genderGet();
        // Only runs when there are at least two images; a single image keeps its sprite.
        if (clothToChangeHisGender.Length > 1)
        {
            for (int i = 0; i < clothToChangeHisGender.Length; i++)
            {
                string nameOfSprite = clothToChangeHisGender[i].sprite.name;
                // "woman" is tested first because it contains "man". For example, "cloth_woman_1"
                // with gender "man" becomes "cloth_man_1".
                if (nameOfSprite.Contains("woman"))
                {
                    nameOfSprite = nameOfSprite.Replace("woman", myGender);
                }else if (nameOfSprite.Contains("man"))
                {
                    nameOfSprite = nameOfSprite.Replace("man", myGender);
                }
                clothToChangeHisGender[i].sprite = Resources.Load<Sprite>("Cloth/" + nameOfSprite);
                // A sprite missing from Resources/Cloth falls back to the transparent sprite.
                if (clothToChangeHisGender[i].sprite == null)
                {
                    clothToChangeHisGender[i].sprite = Resources.Load<Sprite>("Cloth/transp");
                }
            }
        }
    }
}
