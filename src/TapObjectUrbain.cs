/*
 * A window light in the urban tap game. It finds its TapUrbainManager on the scene object named
 * "Manager" and shares that manager's AudioSource. Tapping a lit light turns it off and scores a
 * point. Tapping an unlit one turns it on and counts an error, unless it is marked lune. Turning
 * off reports back so the manager can move the object to its unlit list.
 */
using UnityEngine;

public class TapObjectUrbain : MonoBehaviour
{
    [SerializeField] private TapUrbainManager tapManager;
    public bool lighted;
    private ParticleSystem particule;
    public Sprite[] mySprites;
    private SpriteRenderer mySpriteRenderer;
    [SerializeField] private bool lune;
    [SerializeField] private AudioClip offSound;
    private AudioSource source;

    // Use this for initialization
    private void Start()
    {
        mySpriteRenderer = GetComponent<SpriteRenderer>();
        tapManager = GameObject.Find("Manager").GetComponent<TapUrbainManager>();
        source = tapManager.source;
    }

    private void OnMouseDown()
    {
        if (!tapManager.inPause)
        {
            afterTouch();
        }
    }

    private void afterTouch()
    {
        if (tapManager.inMiniGame)
        {
            // An unlit light with lune set falls through both branches, so tapping it does
            // nothing.
            if (lighted)
            {
                lightOf();
                tapManager.scoreChange(1);
            }
            else if (!lighted && !lune)
            {
                lightOn();
                tapManager.errorChange(1);
            }
        }
    }

    /// <summary>
    /// Also called by the manager when it lights a random window. Sprite index 1 is the lit image,
    /// and child 0 is shown alongside it.
    /// </summary>
    public void lightOn()
    {
        source.PlayOneShot(tapManager.onSound);

        lighted = true;
        mySpriteRenderer.sprite = mySprites[1];

        if (transform.childCount > 0)
        {
            transform.GetChild(0).gameObject.SetActive(true);
        }
    }

    private void lightOf()
    {
        source.PlayOneShot(offSound);
        lighted = false;
        mySpriteRenderer.sprite = mySprites[0];
        if (transform.childCount > 0)
        {
            transform.GetChild(0).gameObject.SetActive(false);
        }

        // Keeps the manager's lit and unlit lists in step, so this window can be picked again.
        tapManager.lightOffInRightList(gameObject);
    }
}
