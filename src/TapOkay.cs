/*
 * Handles one tappable child whose parent holds the Animator and particles; Start finds the
 * manager on the object named Manager. The lifetime counts down only while the game is unpaused.
 * Once it is below zero and no tap animation is running, the ending bool is set. A tap during
 * unpaused play scores a good tap or records an error for a bad one. IsAnimating is set to 1 or -1
 * to block further taps until an animator state resets it to 0.
 */
using UnityEngine;

public class TapOkay : MonoBehaviour
{
    [SerializeField]
    private TapTableauClass tapTableauClass;
    public Animator an;
    private ParticleSystem particule;

    private AudioSource source;
    [SerializeField]
    protected AudioClip good_Tap;
    [SerializeField]
    protected AudioClip bad_Tap;

    public bool good = true;

    public float timerDestruction = 5;

    private void Start()
    {
        an = this.transform.parent.GetComponent<Animator>();
        tapTableauClass = GameObject.Find("Manager").GetComponent<TapTableauClass>();
        source = tapTableauClass.source;
        particule = this.transform.parent.GetComponentInChildren<ParticleSystem>();
    }
    private void Update()
    {
        if (!tapTableauClass.inPause)
        {
            timerDestruction -= Time.deltaTime;
        }

        if (timerDestruction < 0 && an.GetFloat("IsAnimating") ==0)
        {
            an.SetBool("ending", true);

        }


    }

    void OnMouseDown()
    {
        afterTouch();
    }
    private void afterTouch()
    {
        if (tapTableauClass.inMiniGame && !tapTableauClass.inPause)
        {
            if (good && an.GetFloat("IsAnimating") == 0)
            {
                particule.Emit(Random.Range(5,9));
                source.PlayOneShot(good_Tap);
                tapTableauClass.scoreChange(1);
                an.SetFloat("IsAnimating", 1);

            }
            else if (!good && an.GetFloat("IsAnimating") == 0)
            {
                // With ints, Random.Range(1, 1) returns 1, so exactly one particle is emitted.
                particule.Emit(Random.Range(1, 1));
                source.PlayOneShot(bad_Tap);
                an.SetFloat("IsAnimating", -1);
                tapTableauClass.errorChange(1);
            }
        }
    }

}
