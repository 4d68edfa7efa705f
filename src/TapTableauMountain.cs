/*
 * Wave variant that swaps waves immediately, without the fade coroutine. changePanel returns as
 * soon as any good tap in the wave is untouched. Otherwise it destroys all Tap and BadTap objects,
 * plays the wave sound and builds the next wave. creatorTab places a random prefab from allTap at
 * each position, resets and links its TapObjectMangrove, and records the good ones.
 */
using UnityEngine;

public class TapTableauMountain : TapTableauWave
{
    public override void changePanel()
    {
        readyToChangePannel = true;
        // If the wave holds no good taps, the board is rebuilt on the very next call.
        if (goodTapInTheWave.Count > 0)
        {

            foreach (TapObjectMangrove go in goodTapInTheWave)
            {
                
                if (!go.touchedByTap)
                {
                    readyToChangePannel = false;
                    return;
                }

            }
        }
        if (readyToChangePannel)
        {
            GameObject[] otherTap = GameObject.FindGameObjectsWithTag("BadTap");
            foreach (GameObject go in otherTap)
            {
                Destroy(go);
            }
            otherTap = GameObject.FindGameObjectsWithTag("Tap");
            foreach (GameObject go in otherTap)
            {
                Destroy(go);
            }
            source.PlayOneShot(nextWave);
            goodTapInTheWave.Clear();
            creatorTab();
        }


    }
    public override void creatorTab()
    {
        for (int r = 0; r < PositionTaps.Length; r++)
        {

            // allTap is not consumed, so prefabs can repeat, and bad taps are not added to
            // badTapInTheWave here.
            int choose = Random.Range(0, allTap.Count);
            GameObject go = Instantiate(allTap[choose]);
            go.GetComponent<TapObjectMangrove>().touchedByTap = false;
            go.GetComponent<TapObjectMangrove>().SetManager(this);
            if (go.GetComponent<TapObjectMangrove>().good)
            {
                goodTapInTheWave.Add(go.GetComponent<TapObjectMangrove>());
            }
            go.transform.position = new Vector3(PositionTaps[r].position.x, PositionTaps[r].position.y, PositionTaps[r].position.z - 0.2f);

        }
    }
}
