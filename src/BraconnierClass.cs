/*
 * Spawns poacher prefabs on a countdown and turns the round's error count into stars, rewards and
 * saved scores. aleaSpawn is meant to run each frame: it subtracts frame time from timerSpawn and,
 * once that drops below zero, creates a random prefab at a random position and shortens the base
 * interval. SetHighScoreAndStars compares errors against the inherited scoreRanks thresholds,
 * updates the PlayerSave records and then saves them. scoreText refreshes every running score
 * label and then the end-screen label.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BraconnierClass : UiManageClass
{

    [SerializeField]
    private Text scoreEnd;
    [SerializeField]
    private GameObject[] Braconiers;

    public Transform[] Positions;
    public Transform posToGo;

    /// <summary>
    /// timerSpawn counts down to the next spawn; timerSpawnBase is the interval it is reset to,
    /// starting at 2 seconds.
    /// </summary>
    float timerSpawn = 2, timerSpawnBase = 2;

    public void aleaSpawn()
    {
        
        timerSpawn -= Time.deltaTime;
        if (timerSpawn < 0)
        {
            timerSpawn = timerSpawnBase;
            GameObject go = Instantiate(Braconiers[Random.Range(0, Braconiers.Length)]);
            int alea = Random.Range(0, Positions.Length);
            go.transform.position = Positions[alea].position;
            // The interval shrinks by 0.04 per spawn only while it is above 0.9, so from 2 it
            // takes 28 spawns to reach about 0.88, where it then stays.
            if (timerSpawnBase > 0.9f)
            {
                timerSpawnBase -= 0.04f;
            }
            // Spawn points with index 3 and above get a horizontally flipped sprite.
            if (alea > 2)
            {
                go.GetComponent<SpriteRenderer>().flipX = true;
            }

        }
    }

    public override void SetHighScoreAndStars()
    {
        PlayerSave.Instance.LastGame = PlayerSave.LastGameType.Action;
        fanfareBool = false;
        for (int i = 0; i < 3; i++)
        {
            // Star i is shown only when errors are strictly below scoreRanks[i]; for example, with
            // 2 errors and a rank of 2 the star stays hidden.
            stars[i].SetActive(errors < scoreRanks[i]);

            if (stars[i].activeSelf)
            {
                PlayerSave.Instance.LastScoreSet(1);
                numberOfFill++;

                // The stored star count is written only when it is lower than i, so a weaker run
                // does not lower it.
                if (PlayerSave.Instance.D_StarsGet(area,typeOfGame) < i)
                {
                    PlayerSave.Instance.D_StarsSet(area, i, typeOfGame);
                }
            }
            else if (i == 0&&typeOfGame!=1)
            {
                bannerOfVictory.GetComponent<Image>().sprite = Resources.Load<Sprite>("banner_purple");
                bannerOfVictory.GetComponentInChildren<Text>().text = I2.Loc.LocalizationManager.GetTermTranslation("TooBad");
                bannerOfVictory.GetComponentInChildren<Text>().fontSize = 70;
            }
        }
        // Beating scoreRanks[2] unlocks the cloth the first time; on later clears the reward item
        // is only hidden.
        if (errors < scoreRanks[2])
        {
            numberOfFill = 5;
            if (!PlayerSave.Instance.D_UnlockedClothGet(area,typeOfGame)) {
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
            stickerWillItBeHeard = false;
            Destroy(sticker);
            itemReward.SetActive(false);
            
        }

        if (errors < scoreRanks[0] && fanfareBool == false)
        {
            fanfareBool = true;
            source.PlayOneShot(fanfare);
        }
        if (fanfareBool == false&&typeOfGame!=1)
        {
            source.PlayOneShot(scoreFail);
        }
        // score is truncated to an int when it is stored as the action high score.
        if (PlayerSave.Instance.D_ActionHightScoreGet(area) < score)
        {
            PlayerSave.Instance.D_ActionHightScoreSet(area, (int)score);
        }
        PlayerSave.Instance.SaveDatas();
    }

    public virtual void scoreTextEnd()
    {
        // The end label shows score minus errors, without rounding.
        scoreEnd.text = I2.Loc.LocalizationManager.GetTermTranslation("Score_2")+(score - errors) + I2.Loc.LocalizationManager.GetTermTranslation("Score");
    }
    public override void scoreText()
    {
        foreach (Text text in textScore)
        {
            text.text = score + I2.Loc.LocalizationManager.GetTermTranslation("Score");
        }
        scoreTextEnd();
    }

}
