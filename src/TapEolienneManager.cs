/*
 * Ends the wind round when the timer runs out. Update ticks the timer only during unpaused play,
 * but it checks for the end and refreshes the score labels every frame. isItFinnish sets
 * inEndScreenShow once the timer is at 0.01 seconds or less. Then, once only, it clears
 * inMiniGame, saves stars and scores, and shows the end screen.
 */
using UnityEngine;

[System.Serializable]
public class TapEolienneManager : TapTableauClass
{

    void Update()
    {
        if (inMiniGame && !inPause && !inEndScreenShow)
        {
            timerChange();
        }
        isItFinnish();
        scoreText();
    }


    public override void isItFinnish()
    {
        if (timer <= 0.01f && !inEndScreenShow)
        {
            inEndScreenShow = true;
        }
        // Clearing inMiniGame here keeps the save and end screen from repeating on later frames.
        if (inEndScreenShow && inMiniGame)
        {
            inMiniGame = false;
            SetHighScoreAndStars();
            LaunchEndScreen();
        }
    }

    public void calculScore()
    {
        foreach (GameObject go in allTap)
        {
            if (go.GetComponent<Animator>().GetFloat("Speed") > 0)
            {
                // Adds one hundredth of each tap's Animator Speed, for taps whose speed is
                // positive.
                scoreChange(go.GetComponent<Animator>().GetFloat("Speed") / 100);
            }
        }
    }

    public override void SetHighScoreAndStars()
    {
        base.SetHighScoreAndStars();
        PlayerSave.Instance.LastGame = PlayerSave.LastGameType.Action;
        if (PlayerSave.Instance.D_ActionHightScoreGet(area) < score)
        {
            PlayerSave.Instance.D_ActionHightScoreSet(area, (int)score);
        }
        PlayerSave.Instance.SaveDatas();
    }


}
