/*
 * Tracks the tutorial's target: goodIndex selects which entry of rocks counts as the right tap,
 * and the tablet sprite shows the same index. chooseTheNextColor picks a new index from 0 to 6
 * that differs from the current one, up to maxNumberOfChange times. EndMiniGame advances and saves
 * the tutorial step and plays the closing animations. inMiniGame stays false until EndTheTutorial
 * is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TapTutorielManager : MonoBehaviour
{
    public Animator anEnd;
    public Animator anTablette;
    [SerializeField]
    private GameObject[] rocks;
    [SerializeField]
    private Sprite[] tabSprites;
    [SerializeField]
    private SpriteRenderer tablette;
    public int goodIndex;
    public bool inMiniGame = false;
    public int f;
    public int maxNumberOfChange = 7, numberOfChange = 0;

    public AudioSource source;
    [SerializeField]
    private AudioClip changingStone;

    void Start()
    {
        goodIndex = 4;
    }

    public bool isItTheGoodTap(GameObject go)
    {
        if(go == rocks[goodIndex])
        {
            return true;
        }

        return false;
    }

    public void chooseTheNextColor()
    {
        if (numberOfChange < maxNumberOfChange)
        {
            source.PlayOneShot(changingStone);
            f = Random.Range(0, 7);
            // Redraws until the index differs, so the same target never comes twice in a row;
            // tabSprites needs at least seven entries.
            while (f == goodIndex)
            {
                f = Random.Range(0, 7);
            }
            goodIndex = f;
            tablette.sprite = tabSprites[goodIndex];
            numberOfChange++;
        }
    }

    public void EndTheTutorial()
    {
        anEnd.SetTrigger("endTutoShow");
        inMiniGame = true;
    }

    public void StopTutoHand()
    {
        anEnd.SetTrigger("endHandShow");
    }

    public void EndMiniGame()
    {
        PlayerSave.Instance.tutoStepAdd();
        PlayerSave.Instance.SaveDatas();
        anEnd.SetTrigger("endMiniGame");
        anTablette.SetTrigger("endMiniGame");


    }

}
