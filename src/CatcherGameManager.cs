/*
 * Runs a lane catching mini game: the catcher follows the mouse vertically, objects are spawned at
 * lane spawners on a shrinking interval and sent left, and each catch raises the score toward a
 * target. Subclasses call spawn, timerChange and positionCharacter each frame, and spawn reads the
 * elapsed timer to switch from the good item pool to the other pool after ten seconds. Finishing
 * records the per-area action high score and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using I2.Loc;

[System.Serializable]
public class CatcherGameManager : UiManageClass
{
    [SerializeField]
    protected AudioClip[] moveSound;
    [SerializeField] private Animator anParticuleSystem;

    public GameObject Catcher;

    public Transform[] positionLines;
    public List<GameObject> catchableItem = new List<GameObject>();
    public List<GameObject> catchableGoodItem = new List<GameObject>();
    public int actualLine = 1;

    private float timerSpawn;
    public float timerSpawnBase;

    [SerializeField]
    private Transform[] Spawners;
    [SerializeField]
    private Transform[] End;

    [SerializeField]
    protected float speedForTheObectCatch = 0.08f;

    /// <summary>
    /// Score icons in catch order; AddObjectCacth lights the one at score minus one.
    /// </summary>
    [SerializeField] private List<GameObject> objectCaugth = new List<GameObject>();

    /// <summary>
    /// Last spawned instance and a streak count, used by spawn to decide whether to reroll a
    /// repeat.
    /// </summary>
    private GameObject lastAnimal;
    private int numberOfSameAnimal;

    // Min and Max Pos
    private float minMousePos = -3.05f;
    private float maxMousePos = 2.85f;

    protected void positionCharacter()
    {
        if (inMiniGame && !inPause)
        {
            // Catcher always follows the mouse vertically
            Vector3 mousePos = Input.mousePosition;
            mousePos.z = 0;
            mousePos = Camera.main.ScreenToWorldPoint(mousePos);
            
            // Outside the open range -3.05 to 2.85 the catcher stays put; inside it moves at most
            // 0.7 units per call, so one FixedUpdate step cannot jump across the whole screen.
            if(mousePos.y > minMousePos && mousePos.y < maxMousePos) Catcher.transform.position = Vector3.MoveTowards(Catcher.transform.position, new Vector3(Catcher.transform.position.x, mousePos.y, Catcher.transform.position.z), 0.7f);
        }
    }

    public override void scoreText()
    {
        // Shows progress out of a fixed 20 followed by the localized Score term.
        foreach( var text in textScore)
            text.text = score + "/20" + LocalizationManager.GetTermTranslation("Score");
    }

    public override void timerChange()
    {
        if (!inEndScreenShow && inMiniGame)
        {
            // Counts only while the game runs, but the text below refreshes on every call, e.g.
            // 9.6 seconds shows as 10.
            timer += Time.deltaTime;
        }
        foreach( var text in textTimer)
            text.text = "" + Mathf.Round(timer);
    }

    protected virtual void spawn()
    {
        if (inMiniGame)
        {
            timerSpawn -= Time.deltaTime;
            if (timerSpawn < 0)
            {
                timerSpawn = timerSpawnBase;
                // The interval shrinks 0.055 per spawn until it is at or below 1.15; from 2 it
                // stops after 16 spawns at 1.12, so the floor can sit just under 1.15.
                if (timerSpawnBase > 1.15f)
                {
                    timerSpawnBase -= 0.055f;
                }

                // During the first ten seconds of elapsed time only the good item pool is used.
                if (timer > 10)
                {
                    GameObject element = Instantiate(catchableItem[Random.Range(0, catchableItem.Count)]);

                    if(element == lastAnimal)
                    {
                        // Random.Range(0, 101) yields 0 to 100, so a reroll needs a threshold
                        // below 100: none at streak 0 or 1, then 30 chances in 101 at streak 2
                        // with threshold 70.
                        if(Random.Range(0, 101) > 130-30*numberOfSameAnimal)
                        {
                            while(element == lastAnimal)
                            {
                                element = Instantiate(catchableItem[Random.Range(0, catchableItem.Count)]);
                            }
                            numberOfSameAnimal = 0;
                        }
                        else
                        {
                            numberOfSameAnimal++;
                        }
                    }
                    
                    // The lane index is drawn from positionLines but used on Spawners, so Spawners
                    // needs at least as many entries.
                    int index = Random.Range(0, positionLines.Length);

                    element.transform.position = Spawners[index].position;
                    // A single object gets its own movement target; in a group prefab each child
                    // gets its own and only the children move, each straight left to x -15 at its
                    // own height.
                    if (element.transform.childCount == 0)
                    {
                        element.GetComponent<ObjectCatch>().finisher = new Vector3(-15f, element.transform.position.y, element.transform.position.z);
                        element.GetComponent<ObjectCatch>().speed = speedForTheObectCatch;
                    }
                    else
                    {
                        for (int i = 0; i < element.transform.childCount; i++)
                        {
                            element.transform.GetChild(i).GetComponent<ObjectCatch>().finisher = new Vector3(-15f, element.transform.GetChild(i).position.y, element.transform.GetChild(i).position.z);
                            element.transform.GetChild(i).GetComponent<ObjectCatch>().speed = speedForTheObectCatch;
                        }
                    }
                    lastAnimal = element;
                }
                else
                {
                    GameObject Thingtospawn = Instantiate(catchableGoodItem[Random.Range(0, catchableGoodItem.Count)]);

                    if(Thingtospawn == lastAnimal && catchableGoodItem.Count > 1)
                    {
                        if(Random.Range(0, 101) > 130-30*numberOfSameAnimal)
                        {
                            while(Thingtospawn == lastAnimal)
                            {
                                Thingtospawn = Instantiate(catchableGoodItem[Random.Range(0, catchableItem.Count)]);
                            }
                            numberOfSameAnimal = 0;
                        }
                        else
                        {
                            numberOfSameAnimal++;
                        }
                    }
                    
                    int index = Random.Range(0, positionLines.Length);

                    Thingtospawn.transform.position = Spawners[index].position;
                    if (Thingtospawn.transform.childCount == 0)
                    {
                        Thingtospawn.GetComponent<ObjectCatch>().finisher = new Vector3(-15f, Thingtospawn.transform.position.y, Thingtospawn.transform.position.z);
                        Thingtospawn.GetComponent<ObjectCatch>().speed = speedForTheObectCatch;
                    }
                    else
                    {
                        for (int i = 0; i < Thingtospawn.transform.childCount; i++)
                        {
                            Thingtospawn.transform.GetChild(i).GetComponent<ObjectCatch>().finisher = new Vector3(-15f, Thingtospawn.transform.GetChild(i).position.y, Thingtospawn.transform.GetChild(i).position.z);
                            Thingtospawn.transform.GetChild(i).GetComponent<ObjectCatch>().speed = speedForTheObectCatch;
                        }
                    }
                    lastAnimal = Thingtospawn;
                }
            }
        }
    }

    public override void SetHighScoreAndStars()
    {
        PlayerSave.Instance.LastGame = PlayerSave.LastGameType.Action;
        base.SetHighScoreAndStars();
        // The per-area high score only ever rises; the data is saved either way.
        if (PlayerSave.Instance.D_ActionHightScoreGet(area) < score)
        {
            PlayerSave.Instance.D_ActionHightScoreSet(area, (int)score);
        }
        PlayerSave.Instance.SaveDatas();
    }

    public override void isItFinnish()
    {
        // The third rank threshold is the winning score here.
        if (score >= scoreRanks[2])
        {
            SetHighScoreAndStars();
            LaunchEndScreen();
        }
    }

    public void AddObjectCacth()
    {
        // Called after the score is raised, so score minus one is the slot of the item just
        // caught; the color makes it fully opaque white.
        objectCaugth[(int)score-1].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
    }
}
