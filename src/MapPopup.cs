/*
 * Shows a per-area summary popup. Open hides the area map, animal and menu objects, shows the
 * popup and fills it from PlayerSave; Close restores those objects and hides the popup. GoodStars
 * reads the area's three per-game star counts and lights three star rows from them. It then lights
 * a three-star global rating from their clamped sum, counts found hidden objects out of ten, and
 * tints the crystal when the area's diamond is recorded.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapPopup : MonoBehaviour
{
    /// <summary>
    /// GoodStars indexes each star row 0 to 2, so each array needs at least three entries.
    /// </summary>
    [SerializeField]
    private GameObject[] StarsGame1;
    [SerializeField]
    private GameObject[] StarsGame2;
    [SerializeField]
    private GameObject[] StarsQuizz;
    [SerializeField]
    private GameObject[] StarsGlobal;

    [SerializeField]
    private Text nameOfTheEnv;
    [SerializeField]
    private Text numberHiddenObjects;
    [SerializeField]
    private Image cristal;

    /// <summary>
    /// Hidden while the popup is open and shown again by Close.
    /// </summary>
    [SerializeField]
    private GameObject areasGo, animals, menuUi;

    public void Open(string area, Color cristalColor)
    {
        areasGo.SetActive(false);
        animals.SetActive(false);
        menuUi.SetActive(false);
        gameObject.SetActive(true);
        GoodStars(area, cristalColor);
    }

    public void Close()
    {
        areasGo.SetActive(true);
        animals.SetActive(true);
        menuUi.SetActive(true);
        gameObject.SetActive(false);
    }

    private void GoodStars(string area, Color cristalColor)
    {
        nameOfTheEnv.text = I2.Loc.LocalizationManager.GetTermTranslation(area);

        // The area's games are indexed 0, 1 and 2, and the third one drives the quiz row.
        var game1 = PlayerSave.Instance.D_StarsGet(area, 0);
        var game2 = PlayerSave.Instance.D_StarsGet(area, 1);
        var game3 = PlayerSave.Instance.D_StarsGet(area, 2);

        // Star i is lit when the count is at least i, so a count of 2 lights all three, 0 lights
        // only the first, and a negative count lights none.
        for (int i = 0; i < 3; i++)
        {
            if (game1 >= i)
            {
                StarsGame1[i].SetActive(true);
            }
            else
            {
                StarsGame1[i].SetActive(false);
            }
        }


        for (int i = 0; i < 3; i++)
        {
            if (game2 >= i)
            {
                StarsGame2[i].SetActive(true);
            }
            else
            {
                StarsGame2[i].SetActive(false);
            }
        }

        for (int i = 0; i < 3; i++)
        {
            if (game3 >= i)
            {
                StarsQuizz[i].SetActive(true);
            }
            else
            {
                StarsQuizz[i].SetActive(false);
            }
        }

        // Negative counts are clamped to zero only after the rows are drawn, so they don't lower
        // the total used for the global rating.
        if (game1 < 0)
        {
            game1 = 0;
        }
        if (game2 < 0)
        {
            game2 = 0;
        }
        if (game3 < 0)
        {
            game3 = 0;
        }

        // Global stars need totals of 1, 3 and 6; for example 2 + 1 + 0 = 3 lights the first two
        // and leaves the third off.
        if (game1 + game2 + game3 >= 1)
        {
            StarsGlobal[0].SetActive(true);
            if (game1 + game2 + game3 >= 3)
            {
                StarsGlobal[1].SetActive(true);
                if (game1 + game2 + game3 >= 6)
                {
                    StarsGlobal[2].SetActive(true);
                }
                else
                {
                    StarsGlobal[2].SetActive(false);
                }
            }
            else
            {
                StarsGlobal[1].SetActive(false);
                StarsGlobal[2].SetActive(false);
            }
        }
        else
        {
            StarsGlobal[0].SetActive(false);
            StarsGlobal[1].SetActive(false);
            StarsGlobal[2].SetActive(false);
        }

        // game1 is reused to count hidden-object slots 0 to 9 with a value above zero, shown for
        // instance as "4/10".
        game1 = 0;
        for (int i = 0; i < 10; i++)
        {
            if (PlayerSave.Instance.D_HiddenObjectsGet(area, i) > 0)
            {
                game1++;
            }
        }

        // The crystal takes the caller's color only when the area's diamond is recorded; otherwise
        // it is reset to white.
        if (PlayerSave.Instance.diamondsGet(area))
        {
            cristal.color = cristalColor;
        }
        else
        {
            cristal.color = Color.white;
        }
        numberHiddenObjects.text = game1.ToString() + "/10";
    }
}
