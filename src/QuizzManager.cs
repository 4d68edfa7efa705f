/*
 * Runs a six-question quiz whose text comes from a localized term. LaunchMiniGame parses the term
 * into questions, answer triples, correct indices and hints, then shows a random first question
 * and starts play. ClickOnAnswer scores the reply and hides the panel. ShowNextStep either shows
 * another unused question or finishes by saving scores and showing the end screen. questionDone
 * holds the indices not yet asked, and each question is removed from it once shown. Update runs
 * the timer whenever neither the tutorial nor the end screen is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QuizzManager : UiManageClass
{
    [SerializeField]
    private Animator _quizzAnimator;

    private bool activatedHint = false;
    public GameObject[] highlightGo;
    private int choose;
    [SerializeField]
    private string nameCSV;
    public string[] questions;
    public string[] answers;
    public string[] hints;
    public int[] goodAnswers;
    private List<int> questionDone = new List<int>();
    /// <summary>
    /// Index into the parsed arrays of the question on screen; it is -1 until the first question is
    /// loaded.
    /// </summary>
    private int currentQuestionIndex = -1;
    /// <summary>
    /// Counts questions shown through SetNextQuestionAndAnswer. The question loaded at launch is
    /// not counted, so ShowNextStep offers five more before ending, six in total.
    /// </summary>
    private int questionNumber = 0;

    public float minimumGoodAnswer = 4;
    public Text boutton1;
    public Text boutton2;
    public Text boutton3;
    [SerializeField]
    private Text questionText;
    public Text boutonIndice;
    public Text indiceText;
    public GameObject hintObject;
    [SerializeField]
    protected AudioClip goodAnswer;
    [SerializeField]
    protected AudioClip wrongAnswer;
    [SerializeField]
    protected AudioClip nextQuestion;
    [SerializeField]
    protected AudioClip hintAppear;
    [SerializeField]
    protected AudioClip hintDeasappear;
    [SerializeField]
    private ParticleSystem[] particulesGood;
    [SerializeField]
    private ParticleSystem[] particulesBad;

    protected override void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        if (!inTutoShow && !inEndScreenShow)
        { 
            timerChange();
        }

    }

    public override void LaunchMiniGame()
    {
        loadTheCsvAndSetQuestionAndAnswers();

        inMiniGame = true;
        ShowQuestion();
    }

    private void ShowQuestion()
    {
        _quizzAnimator.SetTrigger("ShowQuestion");
        _quizzAnimator.SetBool("quizzActive", true);
    }
    private void HideQuestion()
    {
        _quizzAnimator.SetTrigger("HideQuestion");
    }

    public void ClickOnAnswer(int answerIndex)
    {
        // answerIndex runs from 1 to 3, matching the stored correct index; the particle arrays are
        // read one position lower.
        if (answerIndex == goodAnswers[currentQuestionIndex])
        {
            particulesGood[answerIndex-1].Emit(Random.Range(5, 10));
            // Only correct answers change the score; a wrong answer records no error here.
            scoreChange(1);
            source.PlayOneShot(goodAnswer);
        }
        else
        {
            particulesBad[answerIndex-1].Emit(1);
            source.PlayOneShot(wrongAnswer);
        }

        scoreText();
        HideQuestion();
    }

    public void ShowNextStep()
    {
        if(questionNumber < 5)
        {
            source.PlayOneShot(nextQuestion);
            SetNextQuestionAndAnswer();
        }
        else
        {
            _quizzAnimator.SetBool("quizzActive", false);

            PlayerSave.Instance.LastGame = PlayerSave.LastGameType.Quizz;
            SetHighScoreAndStars();
            hudAnimator.SetTrigger("ShowEnd");
        }
    }

    public void DebugHighlight()
    {
        if (Input.GetKey(KeyCode.D))
        {
            highlightGo[0].SetActive(false);
            highlightGo[1].SetActive(false);
            highlightGo[2].SetActive(false);

            // Holding D shows only the highlight for the correct answer; otherwise all highlights
            // are hidden.
            highlightGo[(goodAnswers[currentQuestionIndex]-1)].SetActive(true);
        }
        else
        {
            foreach (GameObject go in highlightGo)
            {
                go.SetActive(false);
            }
        }

    }

    private void SetNextQuestionAndAnswer()
    {
        questionNumber++;
        // Picks a random remaining question. For example, with {0,2,5} left, choose = 1 gives
        // question 2, which is removed at the end of this method.
        choose = Random.Range(0, questionDone.Count);

        currentQuestionIndex = questionDone[choose];

        questionText.text = questions[questionDone[choose]];
        // An answer field holds three choices separated by '§'.
        string[] answerSplited = answers[questionDone[choose]].Split('§');
        boutton1.text = answerSplited[0];

        boutton2.text = answerSplited[1];

        boutton3.text = answerSplited[2];

        // Texts longer than 40 characters drop to font size 18; shorter ones use 20.
        if (boutton1.text.Length > 40)
        {
            boutton1.fontSize = 18;
        }
        else
        {
            boutton1.fontSize = 20;
        }
        boutton2.text = answerSplited[1];

        if (boutton2.text.Length > 40)
        {
            boutton2.fontSize = 18;
        }
        else
        {
            boutton2.fontSize = 20;
        }
        boutton3.text = answerSplited[2];

        if (boutton3.text.Length > 40)
        {
            boutton3.fontSize = 18;
        }
        else
        {
            boutton3.fontSize = 20;
        }

        indiceText.text = hints[questionDone[choose]];
        // An open hint is closed for the new question, because hintActivationBase toggles it off
        // when activatedHint is true, unless the game is paused.
        if (activatedHint == true)
        {
            hintActivationBase();
        }
        questionDone.RemoveAt(choose);
        ShowQuestion();
    }

    /// <summary>
    /// Must run before the other question methods, since it fills questionDone and the parsed
    /// arrays.
    /// </summary>
    public virtual void loadTheCsvAndSetQuestionAndAnswers()
    {
        questionDone.Add(0);
        questionDone.Add(1);
        questionDone.Add(2);
        questionDone.Add(3);
        questionDone.Add(4);
        questionDone.Add(5);
        string alltxt = I2.Loc.LocalizationManager.GetTermTranslation(nameCSV);
        // Each line holds four '@'-separated fields: question, answers, correct index and hint.
        // Only the first six lines are read, so the term needs at least six lines with four fields
        // each.
        string[] fulltxtSplited = alltxt.Split('\n');//split allThe Questions
        questions = new string[fulltxtSplited.Length];
        answers = new string[fulltxtSplited.Length];
        goodAnswers = new int[fulltxtSplited.Length];
        hints = new string[fulltxtSplited.Length];

        for (int i = 0; i < 6; i++)
        {
            string[] tmpSplited = fulltxtSplited[i].Split('@');
            questions[i] = tmpSplited[0];
            answers[i] = tmpSplited[1];
            // int.Parse throws if the index field is not a whole number.
            goodAnswers[i] = int.Parse(tmpSplited[2]);
            hints[i] = tmpSplited[3];
        }
        // The first question is chosen and removed here, so later draws cannot repeat it.
        choose = Random.Range(0, questionDone.Count);

        currentQuestionIndex = questionDone[choose];

        questionText.text = questions[questionDone[choose]];
        string[] trueAnswers = answers[questionDone[choose]].Split('§');
        boutton1.text = trueAnswers[0];

        boutton2.text = trueAnswers[1];

        boutton3.text = trueAnswers[2];
        boutton1.fontSize = boutton1.text.Length > 40 ? 18 : 20;
        boutton2.fontSize = boutton2.text.Length > 40 ? 18 : 20;
        boutton3.fontSize = boutton3.text.Length > 40 ? 18 : 20;
        indiceText.text = hints[questionDone[choose]];
        questionDone.RemoveAt(choose);
    }

    /// <summary>
    /// Toggles the hint. Closing it restores the hint button with its localized label, and opening
    /// it hides the button and shows the hint. Nothing happens while paused.
    /// </summary>
    public void hintActivationBase()
    {
        
        if (activatedHint == true && !inPause)
        {
            activatedHint = !activatedHint;
            boutonIndice.transform.parent.gameObject.SetActive(true);
            boutonIndice.text = I2.Loc.LocalizationManager.GetTermTranslation("Indice");
            source.PlayOneShot(hintDeasappear);
            hintObject.SetActive(false);
        }
        else if(!inPause)
        {
            activatedHint = !activatedHint;
            boutonIndice.transform.parent.gameObject.SetActive(false);
            source.PlayOneShot(hintAppear);
            hintObject.SetActive(true);
        }
        
    }

    /// <summary>
    /// Runs the base star logic first, then records the quiz high score truncated to an int. The
    /// area's diamond is granted the first time star 0 is shown.
    /// </summary>
    public override void SetHighScoreAndStars()
    {
        base.SetHighScoreAndStars();
        PlayerSave.Instance.LastGame = PlayerSave.LastGameType.Quizz;
        if (PlayerSave.Instance.D_QuizzHightScoreGet(area) < score)
        {
            PlayerSave.Instance.D_QuizzHightScoreSet(area, (int)score);
        }
        if (stars[0].activeSelf && !PlayerSave.Instance.diamondsGet(area))
        {
            PlayerSave.Instance.diamondsAdd(area);
        }
        PlayerSave.Instance.SaveDatas();
    }
}
