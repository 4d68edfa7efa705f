/*
 * A tappable tree in a tap mini-game, tied to a TapTableauClass manager. It fades in when it
 * starts and borrows the manager's AudioSource. Each tap is ignored while the manager is paused or
 * outside the mini-game. A "good" tree adds one point, swaps its sprite and emits particles. A bad
 * tree adds one error. touchedByTap limits each tree to a single scored tap.
 */
using System.Collections;
using UnityEngine;

public class TapObjectMangrove : MonoBehaviour
{
    [SerializeField] private TapTableauClass tapTableauClass;
    public bool touchedByTap;
    [SerializeField] private ParticleSystem particule;
    public Sprite treeSprite;
    public Sprite treeSpriteEnd;
    [SerializeField] protected AudioClip good_Tap;
    [SerializeField] protected AudioClip bad_Tap;
    public bool good = true;
    private AudioSource source;

    // Use this for initialization
    private void Start()
    {
        // Source is read from the manager here, so SetManager must run before Start or the sound
        // plays through the previous manager's source.
        StartCoroutine(Appear());
        source = tapTableauClass.source;
    }

    public void SetManager(TapTableauClass manager)
    {
        tapTableauClass = manager;
    }

    private void OnMouseDown()
    {
        if (!tapTableauClass.inPause)
        {
            afterTouch();
        }
    }

    private void afterTouch()
    {
        if (tapTableauClass.inMiniGame)
        {
            // touchedByTap blocks repeat taps, so one tree never scores or errors twice.
            if (good && !touchedByTap)
            {
                touchedByTap = true;

                if (particule != null)
                {
                    // The int overload excludes the maximum, so this emits 5 to 8 particles.
                    particule.Emit(Random.Range(5, 9));
                }
                TakeARandomSprite();
                source.PlayOneShot(good_Tap);
                tapTableauClass.scoreChange(1);
            }
            else if (!good && !touchedByTap)
            {
                touchedByTap = true;

                if (particule != null)
                {
                    particule.Emit(Random.Range(1, 1));
                }
                source.PlayOneShot(bad_Tap);
                tapTableauClass.errorChange(1);
            }
        }
    }

    private void TakeARandomSprite()
    {
        GetComponent<SpriteRenderer>().sprite = treeSprite;
    }

    /// <summary>
    /// Ramps alpha from 0 while elapsed time stays under 0.5 s, at 2.2 per second, so it ends near
    /// 1.1. For example, 30 frames of 1/60 s give 0.5 × 2.2 = 1.1.
    /// </summary>
    private IEnumerator Appear()
    {
        Color myNewColor = new Color(1, 1, 1, 0);

        for (float i = 0f; i < 0.5f; i += Time.deltaTime)
        {
            myNewColor.a += Time.deltaTime * 2.2f;
            GetComponent<SpriteRenderer>().color = myNewColor;
            yield return new WaitForEndOfFrame();
        }
    }
}
