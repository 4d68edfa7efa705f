/*
 * Runs a wave game: each wave fills every position with random prefabs, and once every good tap in
 * it is touched, a coroutine fades the wave out and builds the next. Start builds the first wave.
 * During unpaused play, Update ticks the timer, updates the score, checks for completion and
 * checks for the end. panelIsChanging stops a second coroutine from starting while one runs, and
 * ChangeMyPannel clears it after destroying the old wave. In the mangrove area, good taps also
 * swap to an end sprite before the fade.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class TapTableauWave : TapTableauClass
{
    /// <summary>
    /// True from the start of TreeGrowing until ChangeMyPannel rebuilds the board.
    /// </summary>
    private bool panelIsChanging;
    [SerializeField]
    private Sprite[] treeSprite;
    [SerializeField]
    protected AudioClip nextWave;
    [Header("OnlyFor Mangrove")]
    [SerializeField]
    private Sprite[] treeSpriteEnd;

    protected List<TapObjectMangrove> goodTapInTheWave = new List<TapObjectMangrove>();
    protected List<TapObjectMangrove> badTapInTheWave = new List<TapObjectMangrove>();
    public float timerChangePannelBase = 5f;

    protected bool readyToChangePannel = true;

    protected override void Start()
    {
        base.Start();
        creatorTab();
    }

    // Update is called once per frame
    private void Update()
    {
        if (inMiniGame && !inPause && !inEndScreenShow)
        {
            timerChange();
            scoreText();
            changePanel();
            isItFinnish();
        }
    }

    public override void changePanel()
    {
        readyToChangePannel = true;
        //Check if the wave is complete
        if (goodTapInTheWave.Count > 0)
        {
            // One untouched good tap stops the check; with no good taps at all, the wave counts as
            // complete.
            foreach (TapObjectMangrove item in goodTapInTheWave)
            {
                if (!item.touchedByTap)
                {
                    readyToChangePannel = false;
                    return;
                }
            }
        }

        if (!panelIsChanging)
        {
            StartCoroutine(TreeGrowing());
        }
    }

    private void ChangeMyPannel()
    {
        if (readyToChangePannel)
        {
            //delete Bad Tap
            GameObject[] badTaps = GameObject.FindGameObjectsWithTag("BadTap");
            foreach (GameObject item in badTaps)
            {
                Destroy(item);
            }
            //delete Tap
            badTaps = GameObject.FindGameObjectsWithTag("Tap");
            foreach (GameObject item in badTaps)
            {
                Destroy(item);
            }
            // Clearing the flag lets the next completed wave start a new coroutine.
            panelIsChanging = false;
            badTapInTheWave.Clear();
            goodTapInTheWave.Clear();
            source.PlayOneShot(nextWave);
            creatorTab();
        }
    }

    public override void creatorTab()
    {
        //Creation new wave
        for (int i = 0; i < PositionTaps.Length; i++)
        {
            int myRand = UnityEngine.Random.Range(0, allTap.Count);
            GameObject tap = Instantiate(allTap[myRand]);
            TapObjectMangrove tapObject = tap.GetComponent<TapObjectMangrove>();
            tapObject.touchedByTap = false;
            tapObject.SetManager(this);

            if (tapObject.good)
            {
                // In the mangrove area, a random index picks paired start and end sprites, so
                // treeSpriteEnd must be at least as long as treeSprite. Elsewhere the prefab's own
                // index picks the sprite, so treeSprite needs an entry for each index drawn from
                // allTap.
                if (area == "mangrove")
                {
                    int myRandSprite = UnityEngine.Random.Range(0, treeSprite.Length);
                    tapObject.treeSprite = treeSprite[myRandSprite];
                    tapObject.treeSpriteEnd = treeSpriteEnd[myRandSprite];
                }
                else
                {
                    tapObject.treeSprite = treeSprite[myRand];
                }
                goodTapInTheWave.Add(tapObject);
            }
            else
            {
                badTapInTheWave.Add(tapObject);
            }
            tap.transform.position = new Vector3(PositionTaps[i].position.x, PositionTaps[i].position.y, PositionTaps[i].position.z - 0.2f);
            // Sorting order is the negated y truncated to an int, so lower positions draw in
            // front; for example, y = -3.7 gives order 3.
            tap.GetComponent<SpriteRenderer>().sortingOrder = (int)-PositionTaps[i].position.y;
        }
    }

    private IEnumerator TreeGrowing()
    {
        panelIsChanging = true;
        // One shared colour sets the alpha of every faded sprite.
        Color myNewColor = new Color(1, 1, 1, 1);
        yield return new WaitForSeconds(0.1f);
        //Second Tree
        if (area == "mangrove")
        {
            // Fades out for about 0.3 seconds at 3.4 alpha per second, leaving alpha near 0 (1 −
            // 0.3 × 3.4 = −0.02).
            for (float i = 0f; i < 0.3f; i += Time.deltaTime)
            {
                myNewColor.a -= Time.deltaTime * 3.4f;
                foreach (TapObjectMangrove item in goodTapInTheWave)
                {
                    item.GetComponent<SpriteRenderer>().color = myNewColor;
                }
                yield return new WaitForEndOfFrame();
            }

            foreach (TapObjectMangrove item in goodTapInTheWave)
            {
                item.GetComponent<SpriteRenderer>().sprite = item.treeSpriteEnd;
            }

            // Fades back in over about one second after the end sprites are set, bringing alpha
            // back near 1.
            for (float i = 0f; i < 1f; i += Time.deltaTime)
            {
                myNewColor.a += Time.deltaTime;
                foreach (TapObjectMangrove item in goodTapInTheWave)
                {
                    item.GetComponent<SpriteRenderer>().color = myNewColor;
                }

                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForSeconds(0.3f);
        }
        // Final fade of both good and bad taps. Alpha starts at 1 outside the mangrove, or near 1
        // after the mangrove fade-in, and ends near 0.
        for (float i = 0f; i < 0.3f; i += Time.deltaTime)
        {
            myNewColor.a -= Time.deltaTime * 3.4f;
            foreach (TapObjectMangrove item in goodTapInTheWave)
            {
                item.GetComponent<SpriteRenderer>().color = myNewColor;
            }
            foreach (TapObjectMangrove item in badTapInTheWave)
            {
                item.GetComponent<SpriteRenderer>().color = myNewColor;
            }
            yield return new WaitForEndOfFrame();
        }

        // The old taps are destroyed and replaced only after the fade finishes.
        ChangeMyPannel();
    }
}
