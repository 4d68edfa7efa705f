/*
 * Base manager for tap-the-board games: it lays prefabs out on fixed positions, tracks score and
 * errors through the inherited UI manager, and saves action high scores. changePanel rebuilds the
 * board only when boards remain and no Tap-tagged object is left. It destroys leftover BadTap
 * objects, decrements nbTableau, and refills allTap from the good and bad prefabs. creatorTab then
 * fills each position from allTap without repeats.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[System.Serializable]
public class TapTableauClass : UiManageClass
{


    [SerializeField]
    private Text scoreEnd;
    protected float nbGoodSpawned;
    public GameObject[] tapGood;
    public GameObject[] tapBad;
    public Transform[] PositionTaps;
    public float nbTableau;
    public List<GameObject> allTap = new List<GameObject>();

    public virtual void changePanel()
    {

        if (nbTableau > 0 && GameObject.FindWithTag("Tap") == null)
        {
            nbTableau--;
            GameObject[] otherTap = GameObject.FindGameObjectsWithTag("BadTap");
            foreach (GameObject go in otherTap)
            {
                Destroy(go);
            }
            List<GameObject> pool = new List<GameObject>();
            for (int u = 0; u < tapGood.Length; u++)
            {
                pool.Add(tapGood[u]);
            }

            for (int l = 0; l < tapBad.Length; l++)
            {
                pool.Add(tapBad[l]);
            }

            allTap.Clear();
            // allTap becomes the new pool list itself, and creatorTab empties it as it places
            // prefabs.
            allTap = pool;
            creatorTab();


        }
    }

    public virtual void creatorTab()
    {


        for (int r = 0; r < PositionTaps.Length; r++)
        {


            // Each pick is removed, so a prefab is used once per board; allTap needs at least as
            // many entries as PositionTaps.
            int choose = Random.Range(0, allTap.Count);
            GameObject go = Instantiate(allTap[choose]);
            // Each tap is placed 0.2 units lower on z than its position marker.
            go.transform.position = new Vector3(PositionTaps[r].position.x, PositionTaps[r].position.y, PositionTaps[r].position.z - 0.2f);
            allTap.RemoveAt(choose);
            


        }
    }

    public override void SetHighScoreAndStars()
    {
        PlayerSave.Instance.LastGame = PlayerSave.LastGameType.Action;
        base.SetHighScoreAndStars();
        if (PlayerSave.Instance.D_ActionHightScoreGet(area) < score)
        {
            PlayerSave.Instance.D_ActionHightScoreSet(area, (int)score);
        }
        PlayerSave.Instance.SaveDatas();
    }

    public virtual void scoreTextEnd()
    {
        // The end label rounds score minus errors, while the running labels round the score alone.
        scoreEnd.text = I2.Loc.LocalizationManager.GetTermTranslation("Score_2") + Mathf.Round(score - errors) + I2.Loc.LocalizationManager.GetTermTranslation("Score");
    }
    public override void scoreText()
    {
        foreach (Text text in textScore)
        {
            text.text = Mathf.Round(score) + I2.Loc.LocalizationManager.GetTermTranslation("Score");
        }
        scoreTextEnd();
    }
}
