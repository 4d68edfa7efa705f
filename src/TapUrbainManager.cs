/*
 * Drives the urban tap game by lighting windows at random intervals. Unlit windows wait in
 * tapNotLightUp and lit ones sit in tapLightUp. changePanel counts down timerChangePannel[0]. When
 * it reaches zero, it moves one random unlit window into the lit list and calls its lightOn.
 * TapObjectUrbain.lightOf moves a window back through lightOffInRightList.
 */
using I2.Loc;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TapUrbainManager : TapTableauJungle
{
    public AudioClip onSound;

    [SerializeField] private List<GameObject> tapNotLightUp = new List<GameObject>();
    private List<GameObject> tapLightUp = new List<GameObject>();

    public override void changePanel()
    {
        if (timerChangePannel[0] >= 0f)
        {
            timerChangePannel[0] -= Time.deltaTime;
        }
        // Lighting stops while two or fewer windows are still unlit, so the lit list never takes
        // the whole pool.
        if (timerChangePannel[0] <= 0f && tapNotLightUp.Count > 2)
        {
            source.PlayOneShot(onSound);

            int index = Random.Range(0, tapNotLightUp.Count);
            currentTap = tapNotLightUp[index];
            tapNotLightUp.RemoveAt(index);
            tapLightUp.Add(currentTap);
            currentTap.GetComponent<TapObjectUrbain>().lightOn();
            // The int range gives 100 to 249, so the next light comes after 1.00 to 2.49 seconds.
            timerChangePannel[0] = Random.Range(100, 250) / 100f;
        }
    }

    public void lightOffInRightList(GameObject go)
    {
        tapLightUp.Remove(go);
        tapNotLightUp.Add(go);
    }
}
