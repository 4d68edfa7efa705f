/*
 * A drag-and-drop tile puzzle that is timed upward and ranked by how fast it is finished. Update
 * runs inPlay and timerChange only while playing, not paused, and with no tutorial showing. inPlay
 * is a two-state drag machine: isDraging is 0 when idle and 1 while a tile follows the pointer. A
 * drop on a "Zone" records that zone as the tile's positionActuelle and calls isItFinnish. Once
 * every tile is on its own end zone, SetHighScoreAndStars awards stars, the clothing reward and
 * the best time, then saves.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class TaquinManager : UiManageClass
{
    [Header("Taquin Manager")]
    [SerializeField] private Text textTimerEnd;

    protected int howManyGood;
    public Transform[] positions;
    public Transform[] positionsEnd;

    public GameObject[] taquins;

    public int isDraging;
    public GameObject objectDraging;

    [SerializeField] protected AudioClip drag;
    [SerializeField] protected AudioClip drop;
    [SerializeField] protected AudioClip puzzleEnd;
    [SerializeField] protected AudioClip dropOk;

    protected override void Start()
    {
        base.Start();
        // Overrides whatever base.Start assigned, so it must come after that call.
        score = -1;
    }

    private void Update()
    {
        if (inMiniGame && !inPause && !inTutoShow)
        {
            inPlay();
            timerChange();
        }
    }

    public virtual void inPlay()
    {
        Vector3 mousePos = Input.mousePosition;
        mousePos.z = -1f;
        // The pointer is cast to a world point, then a line is traced along z from there to z = 1
        // to find what lies under it.
        mousePos = Camera.main.ScreenToWorldPoint(mousePos);

        switch (isDraging)
        {
            case 0:
                {
                    RaycastHit hit2d;

                    if (Physics.Linecast(mousePos, new Vector3(mousePos.x, mousePos.y, 1), out hit2d) && Input.GetMouseButtonDown(0) && hit2d.collider.tag == "Taquin")
                    {
                        objectDraging = hit2d.collider.gameObject;
                        // The picked tile's collider is turned off during the drag, so the release
                        // linecast hits the zone underneath rather than the tile itself.
                        objectDraging.GetComponent<Collider>().enabled = false;
                        isDraging++;
                    }

                }

                break;

            case 1:
                {
                    // While dragging, the tile is held at z = -0.7, in front of the zones.
                    objectDraging.transform.position = new Vector3(mousePos.x, mousePos.y, -0.7f);

                    if (Input.GetMouseButtonUp(0))
                    {
                        RaycastHit hit2d;
                        if (Physics.Linecast(mousePos, new Vector3(mousePos.x, mousePos.y, 1), out hit2d) && hit2d.collider.tag == "Zone")
                        {
                            objectDraging.GetComponent<TaquinObject>().positionActuelle = hit2d.collider.gameObject;
                            objectDraging.GetComponent<Collider>().enabled = true;
                            objectDraging = null;
                            isDraging = 0;
                            isItFinnish();
                        }
                        else
                        {
                            objectDraging.GetComponent<Collider>().enabled = true;
                            objectDraging = null;
                            isDraging = 0;
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Both checks are required: a tile sitting on another tile's end zone, or on its target when
    /// that target is not listed in positionsEnd, does not count.
    /// </summary>
    public override void isItFinnish()
    {
        howManyGood = 0;
        foreach (GameObject taquin in taquins)
        {
            // A tile counts when its zone is an end position and its own positionToGo.
            foreach (Transform position in positionsEnd)
            {
                if (taquin.GetComponent<TaquinObject>().positionActuelle == position.gameObject && position.gameObject == taquin.GetComponent<TaquinObject>().positionToGo)
                {
                    howManyGood++;
                }
            }
        }

        if (howManyGood == taquins.Length)
        {
            SetHighScoreAndStars();
            LaunchEndScreen();
        }
    }

    /// <summary>
    /// The timer only advances outside the end screen. The labels still refresh every call, showing
    /// the rounded seconds.
    /// </summary>
    public override void timerChange()
    {
        if (!inEndScreenShow && inMiniGame)
        {
            timer = timer + Time.deltaTime;
        }
        foreach (Text textfield in textTimer)
        {
            textfield.text = string.Empty + Mathf.Round(timer);
        }

        if (textTimerEnd != null)
        {
            textTimerEnd.text = LocalizationManager.GetTermTranslation("Timer_2") + Mathf.Round(timer) + " " + LocalizationManager.GetTermTranslation("Timer");
        }
    }

    public override void SetHighScoreAndStars()
    {
        fanfareBool = false;
        // Star i lights when timer is below scoreRanks[i]; the first star is always shown. For
        // example, with ranks {60, 45, 30} and a timer of 40, stars 0 and 1 light and star 2 does
        // not. The saved star index is then raised to 1 if it was lower.
        for (int i = 0; i < 3; i++)
        {
            stars[i].SetActive(timer < scoreRanks[i]);
            if (stars[i].activeSelf)
            {
                if (PlayerSave.Instance.D_StarsGet(area, typeOfGame) < i)
                {
                    PlayerSave.Instance.D_StarsSet(area, i, typeOfGame);
                }
            }
            else
            {
                if (i == 0)
                {
                    stars[i].SetActive(true);
                }
            }
        }
        // Only a time under the best rank earns the five fill steps and the sticker. The clothing
        // reward is given just once: if it is already unlocked, the reward icon stays hidden.
        if (timer < scoreRanks[2])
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
            // Without the top rank, the sticker object is destroyed, so it cannot appear later in
            // this scene.
            Destroy(sticker);
            itemReward.SetActive(false);
        }
        bannerOfVictory.GetComponentInChildren<Text>().text = LocalizationManager.GetTermTranslation("GoodGame");
        fanfareBool = true;

        source.PlayOneShot(fanfare);

        PlayerSave.Instance.LastGame = PlayerSave.LastGameType.Reflexion;

        // Lower is better and -1 means no record yet. For example, with a stored 50 and a timer of
        // 42.7, 42 is saved. With a stored -1, any time is saved.
        if (PlayerSave.Instance.D_ReflexionHightScoreGet(area) > timer && PlayerSave.Instance.D_ReflexionHightScoreGet(area) != -1)
        {
            PlayerSave.Instance.D_ReflexionHightScoreSet(area, (int)timer);
        }
        else if (PlayerSave.Instance.D_ReflexionHightScoreGet(area) == -1)
        {
            PlayerSave.Instance.D_ReflexionHightScoreSet(area, (int)timer);
        }
        PlayerSave.Instance.SaveDatas();
    }

    public void EndPuzzleSound()
    {
        source.PlayOneShot(puzzleEnd);
    }
}
