using UnityEngine;

/// <summary>
/// Each frame while playing and not paused, runs the timer, score, spawning and end check.
/// </summary>
public class BraconierManager : BraconnierClass
{
    // Update is called once per frame
    void Update()
    {
        if (inMiniGame && !inPause && !inEndScreenShow)
        {
            timerChange();
            scoreText();
            aleaSpawn();
            isItFinnish();
        }

    }


}
