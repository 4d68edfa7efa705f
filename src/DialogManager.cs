/*
 * Loads a localized, '@'-separated dialogue table, fills in the player's name, gender-dependent
 * word forms and remaining gem count, then plays the rows whose key is asked for. SearchADialogue
 * copies the matching rows into the current lists and calls ShowDialogues. ShowDialogues shows the
 * line at currentLine and acts on its event code: a plain line, a two-button question, or save and
 * load a scene. ChangeDialogue runs each frame and advances currentLine on a click once the timer
 * has run out. The static inDialogue and inChoice flags are shared by every instance, and
 * DragManager reads them to block dragging while a dialogue or choice is open.
 */
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class DialogManager : MonoBehaviour
{
    #region variable
    //va chercher les différents élèments du tableau de dialogues

    protected string[] keys;
    /// <summary>
    /// Rows picked by the last search. These three lists stay parallel: index i of each belongs to
    /// the same table row, and currentLine indexes into them.
    /// </summary>
    protected List<string> currentDialogues = new List<string>();
    /// <summary>
    /// The whole table, one entry per row. loadTheCsv fills it, and it stays parallel with keys,
    /// nameWhoSpeak and specialEvent.
    /// </summary>
    protected string[] dialogues;
    protected List<string> currentNameWhoSpeak = new List<string>();
    protected string[] nameWhoSpeak;
    protected List<string> currentSpecialEvent = new List<string>();
    /// <summary>
    /// Event code per row, as read by ShowDialogues: "N" is a plain line, "Q" a question with
    /// buttons, and "S" a save followed by a scene load. Any other code matches none of these
    /// branches.
    /// </summary>
    protected string[] specialEvent;

    // Ici défini l'UI
    [SerializeField] private GameObject dialogueUi;
    [SerializeField] private Text dialogueText;
    /// <summary>
    /// Every Text in this array receives the same speaker name.
    /// </summary>
    [SerializeField] private Text[] nameText;
    // Ici Differencier les UI de personnages et d'animaux pour mettre un fond different
    [SerializeField] private GameObject nameUiAvatar;
    [SerializeField] private GameObject nameUiAnimal;


    /// <summary>
    /// Scene loaded when a row with event code "S" is shown.
    /// </summary>
    public string nameSceneToGo = string.Empty;
    [SerializeField] private GameObject ButtonUi;
    [SerializeField]
    protected Text boutton1;
    [SerializeField]
    protected Text boutton2;

    /// <summary>
    /// Index into the current lists of the line on screen. Each search and UnShowDialogue reset it
    /// to 0.
    /// </summary>
    protected int currentLine;
    protected int endAtLine;

    [SerializeField]
    protected float timerChange;
    [SerializeField]
    protected float timerChangeBase = .5f;
    /// <summary>
    /// Set by TimerBeforeCanChange, and true only once timerChange has reached zero.
    /// </summary>
    protected bool canChangeBool;

    [SerializeField]
    private string dialogueName;

    // Le keyword pour les letttres
    public string keyWanted = "B";
    public string letterForTheArea = "B";
    // le booleen pour savoir si un dialogue est en cours
    static public bool inDialogue = false;
    /// <summary>
    /// Static; true from ShowButton until UnShowButton.
    /// </summary>
    static public bool inChoice = false;
    //va chercher si le csv a été charger
    public bool csvCharged;
    //t'en aura besoin pour savoir qq doit te redirigier jsp
    public string area;
    /// <summary>
    /// Only the first entry is saved as the camera position, and only when the array holds more
    /// than one.
    /// </summary>
    public GameObject[] cameraPositionInArea;
    // désactive le bouton pause à cause des dialogues
    [SerializeField]
    protected GameObject pauseUi;
    // pour le tutoriel qui sera activé dans le premier dialogue
    [SerializeField]
    private GameObject AvatarDialogue;
    // utilisé pour le tutoriel après la partie 1 du tutoriel
    [Header("OnlyForTheTutoriel")]
    [SerializeField]
    protected GameObject animalDialogue;
    [SerializeField]
    protected bool InTheTutoriel;
    [SerializeField]
    Animator anAMap;
    // va servir à lancer l'anamation de fin sur la carte
    public Animator anAfterTheMap;
    [Header("AnimationsDialogues")]
    [SerializeField]
    private Animator[] anForDialogues;
    [SerializeField]
    private Animator anEndEnv;
    /// <summary>
    /// Compared with "woman" in loadTheCsv to choose feminine word forms, so it must be set before
    /// loadTheCsv runs.
    /// </summary>
    protected string myActualGender;
    #endregion
    /// <summary>
    /// Rebuilds the four row arrays from the translated term named by dialogueName, so the table
    /// follows the current language. Each row is then rewritten in place.
    /// </summary>
    virtual public void loadTheCsv()
    {
        string csvText = LocalizationManager.GetTermTranslation(dialogueName);
        // The split drops empty entries, so the array length equals the number of non-empty lines.
        string[] originalData = csvText.Split('\n', System.StringSplitOptions.RemoveEmptyEntries);
        dialogues = new string[originalData.Length];
        nameWhoSpeak = new string[originalData.Length];
        keys = new string[originalData.Length];
        specialEvent = new string[originalData.Length];
        for (int i = 0; i < originalData.Length; ++i)
        {
            // Each row needs at least four '@'-separated fields (key, speaker, text, event code);
            // empty lines, such as a trailing one, are skipped by the split.
            string[] temp = originalData[i].Split('@');
            keys[i] = temp[0];
            nameWhoSpeak[i] = temp[1];
            dialogues[i] = temp[2];
            specialEvent[i] = temp[3];
            // The player name is fetched once per row and used for every name substitution below.
            string pName = PlayerSave.Instance.nameGet();
            // nom
            if (nameWhoSpeak[i].Contains("[Avatar]"))
            {
                // The bracketed token is replaced before the bare word "Avatar", so "[Avatar]"
                // becomes the name rather than the name wrapped in brackets.
                nameWhoSpeak[i] = nameWhoSpeak[i].Replace("[Avatar]", pName);
            }
            if (nameWhoSpeak[i].Contains("Avatar"))
            {
                nameWhoSpeak[i] = nameWhoSpeak[i].Replace("Avatar", pName);
            }
            if (nameWhoSpeak[i].Contains("Moi"))
            {
                // In the speaker column "Moi" is also replaced by the player name, which lets
                // ShowDialogues treat those lines as the player's.
                nameWhoSpeak[i] = nameWhoSpeak[i].Replace("Moi", pName);
            }
            if (dialogues[i].Contains("[Avatar]"))
            {
                dialogues[i] = dialogues[i].Replace("[Avatar]", pName);
            }
            if (dialogues[i].Contains("Avatar"))
            {
                dialogues[i] = dialogues[i].Replace("Avatar", pName);
            }
            // Any gender value other than "woman" gets the masculine form. Each token below is a
            // masculine form followed by the feminine ending or word in brackets. For example,
            // "prêt[e]" becomes "prête" when isAGirl is true and "prêt" otherwise. Replace swaps
            // every occurrence in the line.
            bool isAGirl = myActualGender == "woman";
            if(dialogues[i].Contains("montré[e]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("montré[e]", "montrée");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("montré[e]", "montré");
                }
            }
            if (dialogues[i].Contains("sûr[e]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("sûr[e]", "sûre");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("sûr[e]", "sûr");
                }
            }
            if (dialogues[i].Contains("un[e]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("un[e]", "une");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("un[e]", "un");
                }
            }
            if (dialogues[i].Contains("sacré[e]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("sacré[e]", "sacrée");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("sacré[e]", "sacré");
                }
            }
            if (dialogues[i].Contains("expert[e]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("expert[e]", "experte");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("expert[e]", "expert");
                }
            }
            if (dialogues[i].Contains("nageur[nageuse]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("nageur[nageuse]", "nageuse");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("nageur[nageuse]", "nageur");
                }
            }
            if (dialogues[i].Contains("enfermé[e]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("enfermé[e]", "enfermée");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("enfermé[e]", "enfermé");
                }
            }
            if (dialogues[i].Contains("prêté[e]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("prêté[e]", "prêtée");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("prêté[e]", "prêté");
                }
            }
            if (dialogues[i].Contains("convaincu[e]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("convaincu[e]", "convaincue");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("convaincu[e]", "convaincu");
                }
            }
            if (dialogues[i].Contains("occupé[e]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("occupé[e]", "occupée");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("occupé[e]", "occupé");
                }
            }
            if (dialogues[i].Contains("ami[e]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("ami[e]", "amie");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("ami[e]", "ami");
                }
            }
            if (dialogues[i].Contains("petit[e]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("petit[e]", "petite");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("petit[e]", "petit");
                }
            }
            if (dialogues[i].Contains("explorateur[exploratrice]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("explorateur[exploratrice]", "exploratrice");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("explorateur[exploratrice]", "explorateur");
                }
            }
            if (dialogues[i].Contains("prêt[e]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("prêt[e]", "prête");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("prêt[e]", "prêt");
                }
            }
            if (dialogues[i].Contains("Prêt[e]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("Prêt[e]", "Prête");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("Prêt[e]", "Prêt");
                }
            }
            if (dialogues[i].Contains("le[a]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("le[a]", "la");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("le[a]", "le");
                }
            }
            if (dialogues[i].Contains("surpris[e]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("surpris[e]", "surprise");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("surpris[e]", "surpris");
                }
            }
            if (dialogues[i].Contains("aventurier[e]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("aventurier[e]", "aventurière");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("aventurier[e]", "aventurier");
                }
            }
            if (dialogues[i].Contains("amoureux[amoureuse]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("amoureux[amoureuse]", "amoureuse");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("amoureux[amoureuse]", "amoureux");
                }
            }
            if (dialogues[i].Contains("aventurier[e]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("aventurier[e]", "aventurière");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("aventurier[e]", "aventurier");
                }
            }
            if (dialogues[i].Contains("aventurier[aventurière]"))
            {
                if (isAGirl)
                {
                    dialogues[i] = dialogues[i].Replace("aventurier[aventurière]", "aventurière");
                }
                else
                {

                    dialogues[i] = dialogues[i].Replace("aventurier[aventurière]", "aventurier");
                }
            }
            if (dialogues[i].Contains("[10 - nb de gemmes récupérées]"))
            {
                // Shows the gems still to find: with 3 gems collected, the token becomes "7
                // Gemmes".
                dialogues[i] = dialogues[i].Replace("[10 - nb de gemmes récupérées]", (10-PlayerSave.Instance.diamondsGet()) + " Gemmes");
            }
            if (dialogues[i].Contains("[10 - no. of gems recovered]"))
            {
                // Same countdown for the English token; with 3 gems collected it becomes "7 Gems".
                dialogues[i] = dialogues[i].Replace("[10 - no. of gems recovered]", (10 - PlayerSave.Instance.diamondsGet()) + " Gems");
            }
        }
    }
    // Cherche dans les keys du tableau toutes les clés qui sont comme la clé qu'on veut et les mets dans la liste des dialogues à laisser
    public void SearchAKey(string key)
    {
        // Unlike SearchADialogue, this matches any key that contains the argument. It appends to
        // the current lists without clearing them or resetting currentLine. For example, "B"
        // matches "B", "B1" and "AB".
        for (int i = 0; i < keys.Length; i++)
        {
            if (keys[i].Contains(key))
            {
                currentDialogues.Add(dialogues[i]);
                currentNameWhoSpeak.Add(nameWhoSpeak[i]);
                currentSpecialEvent.Add(specialEvent[i]);
            }
        }
    }
    /// <summary>
    /// Keeps only the rows whose key equals the argument exactly, in table order, then shows the
    /// first of them. csvCharged stays true until UnShowDialogue clears it. The method is virtual,
    /// so calls from inside this class, such as the chain at the end of ShowDialogues, go through
    /// any override.
    /// </summary>
    virtual public void SearchADialogue(string key)
    {
        currentDialogues.Clear();
        currentNameWhoSpeak.Clear();
        currentSpecialEvent.Clear();
        csvCharged = true;
        for (int i = 0; i < keys.Length; i++)
        {
            if (keys[i] == key)
            {
                currentDialogues.Add(dialogues[i]);
                currentNameWhoSpeak.Add(nameWhoSpeak[i]);
                currentSpecialEvent.Add(specialEvent[i]);

            }
        }
        currentLine = 0;
        ShowDialogues();
    }
    // va voir le dialogueArea pour mieux comprendre sinon ça marches pas
    public void TimerBeforeCanChange()
    {
        // Counts down only while a dialogue is open. The timer is clamped at 0, so canChangeBool
        // stays true until ChangeDialogue reloads the timer.
        if (DialogManager.inDialogue)
        {
            timerChange -= Time.deltaTime;
            if (timerChange <= 0)
            {
                timerChange = 0;
                canChangeBool = true;
            }
            else
            {
                canChangeBool = false;
            }

        }
    }

    // live un dialogue
    virtual public void ShowDialogues()
    {
        // Outside the ruins the pause button is hidden for the dialogue. In the ruins it is left
        // alone, and for key "R5" the animal speaker is shown instead.
        if (area != "ruins" && area != "ruins_2")
        {
            // met la pause inactive
            pauseUi.SetActive(false);
        }
        else
        {
            // Aaaah activer l'animal pour les ruines
            if (keyWanted == "R5")
            {
                animalDialogue.SetActive(true);
            }
        }


        // The box, the flag and the avatar are switched on before the event code is read, so a "Q"
        // row hides the box again right away.
        dialogueUi.SetActive(true);
        inDialogue = true;
        AvatarDialogue.SetActive(true);

        // Si le dialogue n'est pas fini 
        if (currentLine < currentDialogues.Count && currentSpecialEvent[currentLine] == "N")
        {
            // fais bouger le dialogue avec le current Line +=1 et attends le timer pour repasser à false (voir dans la class)
            dialogueText.text = currentDialogues[currentLine];
            foreach (Text a in nameText)
            {
                a.text = currentNameWhoSpeak[currentLine];
            }
            // affiche l'UI soit de personnage soit d'animal
            if (currentNameWhoSpeak[currentLine] == "Leo" || currentNameWhoSpeak[currentLine] == PlayerSave.Instance.nameGet())
            {
                // Lines spoken by "Leo" or by the player get the avatar name panel; loadTheCsv has
                // already put the player's name in place of the tokens. Every other speaker gets
                // the animal panel.
                nameUiAnimal.SetActive(false);
                nameUiAvatar.SetActive(true);

            }
            else
            {
                nameUiAnimal.SetActive(true);
                nameUiAvatar.SetActive(false);
            }
        }
        // Si un événement spécial se produit
        if (currentLine < currentDialogues.Count && currentSpecialEvent[currentLine] == "Q")
        {
            // ShowButton must run before UnShowDialogue. ShowButton reads
            // currentDialogues[currentLine], while UnShowDialogue resets currentLine to 0 and
            // clears inDialogue, which closes the box while the choice is up.
            ShowButton();
            UnShowDialogue();
        }
        else
        {
            // Every non-question line hides the buttons, including the end-of-dialogue case.
            UnShowButton();
        }
        //si il faut sauvegarder 
        if (currentLine < currentDialogues.Count && currentSpecialEvent[currentLine] == "S")
        {
            // The camera position is stored only when the area has more than one camera marker,
            // and then only the first marker's position.
            if (cameraPositionInArea.Length > 1)
            {
                PlayerSave.Instance.cameraPositionSet(cameraPositionInArea[0].transform.position, area);

            }
            // Data is saved before the scene load starts.
            PlayerSave.Instance.SaveDatas();
            LoadingSpinner.LoadScene(nameSceneToGo);
            // JE DECONSEILLE DE FAIRE UN SPECIAL EVENT AVEC UNE LETTRE INDIVIDUELLE KEY voir exemple dans le dialoguemanagerArea

        }
        //ou passer au truc d'après
        else if (currentLine >= currentDialogues.Count)
        {
            // après une question oui ou non l'hitbox revois le dialogue qui vaut la letter for the area
            if (keyWanted == letterForTheArea)
            {
                // After the dialogue keyed by the area letter itself, the next one (letter plus
                // "3") is chained at once. For example, with letterForTheArea "B", the run "B" is
                // followed by "B3".
                SearchADialogue(letterForTheArea + "3");
            }
            else
            {
                //alors tu m'obliges quand tu lis tous les dialogues cool
                activateAnimationEndZone();
                // Other dialogues end by firing the end-zone animation when its conditions hold
                // and hiding every dialogue animator.
                allAnimationSet();
                if (InTheTutoriel && keyWanted == "R5")
                {
                    // In the tutorial, the end of "R5" starts the map tutorial animation and hides
                    // the animal speaker.
                    anAfterTheMap.SetTrigger("beginTutoMap");
                    animalDialogue.SetActive(false);
                }

            }
        }
    }
    // la fonction pour changer de dialogues ouki
    public void ChangeDialogue()
    {
        // Meant to be called every frame, since it also drives the countdown. A click advances
        // only when the timer has run out and the current line is a plain "N" line, so question
        // and save rows cannot be clicked past. For example, with timerChangeBase .5, two clicks
        // 0.3 s apart move one line.
        TimerBeforeCanChange();
        if (Input.GetMouseButtonDown(0) && canChangeBool && currentLine < currentSpecialEvent.Count && currentSpecialEvent[currentLine] == "N")
        {
            currentLine += 1;
            timerChange = timerChangeBase;
            ShowDialogues();
        }
    }
    // cache le dialoguebox
    public void UnShowDialogue()
    {
        // Clearing csvCharged and currentLine and reloading the timer leaves the manager ready for
        // the next search. The first line of the next dialogue then waits the full delay before a
        // click counts.
        csvCharged = false;
        inDialogue = false;
        dialogueUi.SetActive(false);
        currentLine = 0;
        timerChange = timerChangeBase;
    }
    //affiche les boutons
    public void ShowButton()
    {
        inChoice = true;
        ButtonUi.SetActive(true);
        // The question line holds both answers separated by '*': the first goes to boutton1, the
        // second to boutton2. The line needs at least one '*'.
        string[] temp = currentDialogues[currentLine].Split('*');
        boutton1.text = temp[0];
        boutton2.text = temp[1];


    }
    // ferme les boutons
    public void UnShowButton()
    {
        inChoice = false;
        // ButtonUi is checked for null, so this can run on managers with no buttons assigned.
        if (ButtonUi != null)
        {
            ButtonUi.SetActive(false);
        }

    }
    // cette fonction est là pour bien activer l'animation de rock
    public void activateAnimationEndZone()
    {
        // il faut pas être dans un contexte de mini jeu général
        if (PlayerSave.Instance.LastGame == PlayerSave.LastGameType.Quizz && !area.Contains("ruin"))
        {
            // il faut avoir gagné une gemme avant de faire cette animation (tu le fais une fois par env quand tu choppe la gemme)
            if (PlayerSave.Instance.diamondsGet(area))
            {
                // Fires only after a quiz, outside any area whose name contains "ruin", and when
                // the area's gem is held.
                anEndEnv.SetTrigger("show");
            }

        }
    }
    // ferme le dialogue en gros
    public void endAdialogue()
    {
        // Resetting LastGame first means later checks on the last mini-game, such as
        // activateAnimationEndZone, no longer see the quiz.
        PlayerSave.Instance.LastGame = PlayerSave.LastGameType.NoMiniGame;
        AvatarDialogue.SetActive(false);
        // Saves before closing, so the reset is stored.
        PlayerSave.Instance.SaveDatas();
        UnShowDialogue();
        AvatarDialogue.SetActive(false);
        if (InTheTutoriel)
        {
            if (animalDialogue != null)
            {
                animalDialogue.SetActive(false);
            }
            // lance le tuto après map
            if (keyWanted == "R5" || keyWanted == "R53" || dialogueName == "ruins_ext_dialogue")
            {
                // In the tutorial, keys "R5" and "R53" and the ruins exterior dialogue open the
                // map. They also set the shared inventoryOpen flag, which DragManager reads to
                // block dragging.
                anAMap.SetTrigger("show");
                UiInventoryButtons.inventoryOpen = true;
                // ça déclenche vers la deuxieme partie du tutoriel
                if (dialogueName != "ruins_ext_dialogue")
                {
                    // The tutorial step counter advances only for the two keys, not for the ruins
                    // exterior dialogue.
                    PlayerSave.Instance.tutoStepAdd();
                }
            }
        }
        else
        {
            if (area != "ruins" && area != "ruins_2")
            {
                // Outside the tutorial the pause button comes back, except in the ruins, where
                // ShowDialogues never hid it.
                pauseUi.SetActive(true);
            }
        }
    }
    //ne jamais oublier les joies de get compping
    private void allAnimationSet()
    {
        // Each animator must carry a GetFonctionForDialogueAnimation component. That component is
        // given this manager before the animator's "hide" trigger fires.
        foreach (Animator a in anForDialogues)
        {
            a.GetComponent<GetFonctionForDialogueAnimation>().manager = this;
            a.SetTrigger("hide"); // ah oui au passage ici je désactive les anim que j'ai pu activer avant
        }
    }

}
