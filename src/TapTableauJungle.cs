/*
 * Runs a variant where each position spawns its own taps on an independent countdown instead of
 * rebuilding the whole board. During unpaused play, Update ticks the timer, refreshes both score
 * labels, advances the countdowns and checks for the end.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class TapTableauJungle : TapTableauClass
{
   
    protected GameObject currentTap;
    [SerializeField]
    private float minChangePannel = 20, maxChangePannel = 180, minDestroy=250, maxDestroy=320;
    public float[] timerChangePannel = new float[12];
    public float[] timerChangePannelBase = new float[12];
    private void Update()
    {
        if (inMiniGame && !inPause && !inEndScreenShow)
        {
            
            timerChange();
            scoreText();
            scoreTextEnd();
            changePanel();
            isItFinnish();
        }
    }
    

    public override void changePanel()
    {
        // The loop runs over the length of timerChangePannelBase, so timerChangePannel and
        // PositionTaps need at least that many entries.
        for (int i = 0; i < timerChangePannelBase.Length; i++)
        {
            timerChangePannel[i] -= Time.deltaTime;
            if (timerChangePannel[i] < 0)
            {

                // allTap is not reduced here, so the same prefab can appear at several positions.
                int choose = Random.Range(0, allTap.Count);
                currentTap = Instantiate(allTap[choose]);
                currentTap.transform.position = new Vector3(PositionTaps[i].position.x, PositionTaps[i].position.y, PositionTaps[i].position.z - 0.2f);
                // The bounds are floats, so the lifetime is 2.5 to 3.2 seconds and the slot waits
                // 0.2 to 1.8 seconds more before its next tap.
                currentTap.transform.GetComponentInChildren<TapOkay>().timerDestruction = (Random.Range(minDestroy, maxDestroy))/100;
                // The next spawn waits for the new tap's lifetime plus the extra gap; for example,
                // 2.8 + 1.0 gives 3.8 seconds.
                timerChangePannelBase[i] = currentTap.GetComponentInChildren<TapOkay>().timerDestruction + (Random.Range(minChangePannel, maxChangePannel))/100;
                timerChangePannel[i] = timerChangePannelBase[i];
            }
        }
    }

    /// <summary>
    /// The running labels here do not call scoreTextEnd; Update calls it directly instead.
    /// </summary>
    public override void scoreText()
    {
        foreach (Text text in textScore)
        {
            text.text = string.Empty + Mathf.Round(score) + I2.Loc.LocalizationManager.GetTermTranslation("Score");
        }
    }

}
