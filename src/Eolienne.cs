/*
 * Drives one tappable object in the wind mini-game. For a good object, each tap adds speed, which
 * then decays every frame. Speed is clamped to 0–2 and mapped to one of four animation rates, and
 * speed times frame time is added to the manager's score. Tapping a bad object plays a sound and
 * records an error. Clicked groups taps into bursts and plays the wind sound once a burst ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class Eolienne : MonoBehaviour
{
    [SerializeField]
    private TapEolienneManager tapEolienneManager;
    private float nbClick = 0;
    [SerializeField]
    private bool good;
    [SerializeField]
    private Animation animationa;
    private float ajout = 0.5f;
    private float speedDown = 8;
    private float speed = 1.5f;
    private bool clicked;
    private float powerOfTheWind = 0;
    private float timerBeforeWind = 0.3f;
    private AudioSource source;
    [SerializeField]
    private AudioClip wind_Blow;
    [SerializeField]
    private AudioClip tree_Blow;

    // Start is called before the first frame update
    void Start()
    {
        source = tapEolienneManager.source;
    }

    // Update is called once per frame
    void Update()
    {
        if (good && tapEolienneManager.inMiniGame)
        {
            // Speed drops by deltaTime/speedDown per frame, so with speedDown at 8 it loses 0.125
            // per second.
            speed -= Time.deltaTime / speedDown;

            if (speed < 0)
            {
                speed = 0;
            }
            else
            {
                gameObject.transform.GetChild(0).gameObject.SetActive(true);
            }
            if (speed > 2)
            {
                speed = 2;
            }


            // Above 1.5 the animation plays at 1.8, above 1 at 1.1, and above 0.5 at 0.5. At 0.5
            // or below it stops and the first child is hidden, though the score still grows from
            // any remaining speed.
            if (speed > 1.5f)
            {
                animationa["Turn"].speed = 1.8f;
            }

            else if (speed > 1f)
            {
                animationa["Turn"].speed = 1.1f;
            }
            else if (speed > 0.5f)
            {
                animationa["Turn"].speed = 0.5f;
            }
            else
            {
                gameObject.transform.GetChild(0).gameObject.SetActive(false);
                animationa["Turn"].speed = 0;
            }

            tapEolienneManager.scoreChange(speed*Time.deltaTime);
        }
        Clicked();
    }
    private void OnMouseDown()
    {
        if (tapEolienneManager.inMiniGame)
        {
            if (good)
            {
                if (!clicked)
                {
                    // The first tap of a burst sets powerOfTheWind to -0.13, so the increment
                    // below leaves it at 0.87.
                    powerOfTheWind = -(0.13f);
                }

                clicked = true;
                nbClick++;
                powerOfTheWind++;
                timerBeforeWind = 0.3f;
                speed += ajout;
                // Each tap picks a new decay divisor; the int overload of Random.Range gives 4 to
                // 9.
                speedDown = Random.Range(4, 10);

            }
            else
            {
                source.PlayOneShot(tree_Blow);
                tapEolienneManager.errorChange(1);
            }
        }
    }

    private void Clicked()
    {
        if (clicked)
        {
            timerBeforeWind -= Time.deltaTime;

            // A burst ends 0.3 seconds after the last tap or as soon as it reaches three taps, and
            // the wind sound plays once.
            if (timerBeforeWind < 0 || nbClick >= 3)
            {
                timerBeforeWind = 0.3f;
                clicked = false;
                nbClick = 0;
                source.PlayOneShot(wind_Blow);
            }
        }

    }
}
