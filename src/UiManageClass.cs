using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of every mini-game manager: play state, score, errors and timer, their texts, and the end
/// screen with its stars, rewards and sounds.
/// </summary>
public class UiManageClass : MonoBehaviour
{
    public bool inMiniGame;
    public bool inPause;
    public bool inEndScreenShow;
    [SerializeField] protected bool inTutoShow;

    public float score;
    protected int errors;
    /// <summary>
    /// Seconds left in a timed game; the catch and sliding games count it up instead.
    /// </summary>
    [SerializeField] protected float timer;
    /// <summary>
    /// Thresholds of the three stars; the base reads them as scores in rising order.
    /// </summary>
    [SerializeField] protected float[] scoreRanks;
    [SerializeField] protected string area;
    /// <summary>
    /// Save slot of the stars and the cloth: 0 action, 1 reflexion, 2 quiz.
    /// </summary>
    [SerializeField] protected int typeOfGame;

    [SerializeField] protected Text[] textScore;
    [SerializeField] protected Text[] textTimer;

    /// <summary>
    /// The manager's own AudioSource, taken in Start; the game's objects play their sounds on it.
    /// </summary>
    public AudioSource source;
    [SerializeField] protected AudioClip fanfare;
    [SerializeField] protected AudioClip scoreFail;

    [SerializeField] protected GameObject[] stars;
    [SerializeField] protected GameObject itemReward;
    [SerializeField] protected GameObject sticker;
    [SerializeField] protected GameObject bannerOfVictory;
    [SerializeField] protected Animator hudAnimator;

    /// <summary>
    /// Star fills left for SoundEndMiniGame: each earned star adds one from -1, so n stars give n
    /// sounds; three stars force 5.
    /// </summary>
    public int numberOfFill = -1;
    public bool stickerWillItBeHeard;
    public bool rewardSound;
    protected bool fanfareBool;

    protected RaycastHit hit;

    protected virtual void Start()
    {
        source = GetComponent<AudioSource>();
    }

    protected virtual void FixedUpdate()
    {
        // Nothing at the base; the catch games move their catcher here.
    }

    /// <summary>
    /// Called by the HUD's animation event at the end of the intro: play starts.
    /// </summary>
    public virtual void LaunchMiniGame()
    {
        inTutoShow = false;
        inMiniGame = true;
    }

    public void scoreChange(float value)
    {
        score += value;
    }

    public void errorChange(int value)
    {
        errors += value;
    }

    public virtual void scoreText()
    {
        foreach (Text text in textScore)
        {
            text.text = Mathf.Round(score) + LocalizationManager.GetTermTranslation("Score");
        }
    }

    /// <summary>
    /// Counts the time left down to 0 while playing; the text shows whole seconds.
    /// </summary>
    public virtual void timerChange()
    {
        if (!inEndScreenShow && inMiniGame)
        {
            timer -= Time.deltaTime;
            if (timer < 0)
            {
                timer = 0;
            }
        }
        foreach (Text text in textTimer)
        {
            text.text = "" + Mathf.Round(timer);
        }
    }

    /// <summary>
    /// Ends a timed game once its time is up; clearing inMiniGame makes it happen only once.
    /// </summary>
    public virtual void isItFinnish()
    {
        if (timer <= 0 && inMiniGame)
        {
            inMiniGame = false;
            SetHighScoreAndStars();
            LaunchEndScreen();
        }
    }

    /// <summary>
    /// Rates the score: star i shows when score reaches scoreRanks[i], the best star index (0 to 2)
    /// is kept in the save, three stars give the cloth once and the sticker, no star the losing
    /// banner and the fail sound. The subclasses then store their high score and save.
    /// </summary>
    public virtual void SetHighScoreAndStars()
    {
        fanfareBool = false;
        for (int i = 0; i < 3; i++)
        {
            stars[i].SetActive(score >= scoreRanks[i]);
            if (stars[i].activeSelf)
            {
                // A last score above 0 tells the area's dialogue that the run did not fail.
                PlayerSave.Instance.LastScoreSet(1);
                numberOfFill++;
                if (PlayerSave.Instance.D_StarsGet(area, typeOfGame) < i)
                {
                    PlayerSave.Instance.D_StarsSet(area, i, typeOfGame);
                }
            }
        }
        if (score >= scoreRanks[2])
        {
            numberOfFill = 5;
            if (!PlayerSave.Instance.D_UnlockedClothGet(area, typeOfGame))
            {
                PlayerSave.Instance.D_UnlockedClothSet(area, typeOfGame, true);
                itemReward.SetActive(true);
                rewardSound = true;
                hudAnimator.SetBool("AllStars", true);
            }
            else
            {
                itemReward.SetActive(false);
            }
            stickerWillItBeHeard = true;
        }
        else
        {
            stickerWillItBeHeard = false;
            Destroy(sticker);
            itemReward.SetActive(false);
        }

        Text banner = bannerOfVictory.GetComponentInChildren<Text>();
        if (stars[0].activeSelf)
        {
            fanfareBool = true;
            banner.text = LocalizationManager.GetTermTranslation("GoodGame");
            source.PlayOneShot(fanfare);
        }
        else
        {
            bannerOfVictory.GetComponent<Image>().sprite = Resources.Load<Sprite>("banner_purple");
            banner.text = LocalizationManager.GetTermTranslation("TooBad");
            banner.fontSize = 70;
            source.PlayOneShot(scoreFail);
        }
    }

    public void LaunchEndScreen()
    {
        inEndScreenShow = true;
        hudAnimator.SetTrigger("ShowEnd");
    }
}
