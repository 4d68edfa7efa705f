/*
 * Makes a scene object collectible. At start, a save entry other than -1 for its area and index
 * shows its inventory copy, then disables the collider of a big object or destroys a small one. A
 * tap counts only when no dialogue, choice, inventory or menu is open and the pointer travelled
 * under 30 pixels. It then plays a sound, records the object as 1, and runs a coroutine that flies
 * the object, or a big object's first child, toward the top-left corner with particle bursts. When
 * indices 0 to 9 all read 1, it fires an unlock animation and records cloth 3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using System.Collections;

[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(SpriteRenderer))]
[RequireComponent(typeof(AudioSource))]
public class HiddenObject : MonoBehaviour
{
    [SerializeField]
    private string area;
    [SerializeField]
    private int indexOfTheHiddenObject;
    [SerializeField]
    private GameObject  HiddenObjectInInventory;
    private bool _found;
    [SerializeField]
    private bool isBigObject;
    private ParticleSystem theParticleSystem;
    private Vector3 pos;
    private Vector3 posTouched;
    private AudioSource source;
    [Header("Animations Option")]
    public float appearTime = 0.6f;
    public Ease appearEase = Ease.OutBack;
    public float displayTime = 0.3f;
    public float disappearTime = 0.6f;
    public Ease disappearEase = Ease.OutQuart;
    [SerializeField]
    AudioClip objectTaken;
    [SerializeField]
    private Animator unlockAnim;

    // Start is called before the first frame update
    void Start()
    {
        source = GetComponent<AudioSource>();
        if (PlayerSave.Instance.D_HiddenObjectsGet(area, indexOfTheHiddenObject) != -1)
        {
            HiddenObjectInInventory.SetActive(true);
            if (isBigObject)
            {
                gameObject.GetComponent<BoxCollider2D>().enabled = false;
            }
            else
            {
                Destroy(gameObject);
            }

        }
        else
        {
            HiddenObjectInInventory.SetActive(false);
        }
        theParticleSystem = GetComponentInChildren<ParticleSystem>();
    }
    private void OnMouseDown()
    {
        posTouched = Input.mousePosition;
    }

    private void OnMouseUp()
    {
        // Distance is in screen pixels from the position saved in OnMouseDown, so a release 40
        // pixels away is treated as a drag and ignored.
        if(!DialogManager.inChoice && !DialogManager.inDialogue && !UiInventoryButtons.inventoryOpen && !UiInventoryButtons.menuOpen && Vector3.Distance(posTouched, Input.mousePosition) < 30)
        {
            if (_found)
                return;
            source.PlayOneShot(objectTaken);
            HiddenObjectInInventory.SetActive(true);
            PlayerSave.Instance.D_HiddenObjectsSet(area, 1, indexOfTheHiddenObject);
            curveToBag();
            bool isGet = true;
            for (int i = 0; i < 10; i++)
            {
                if (PlayerSave.Instance.D_HiddenObjectsGet(area, i) != 1)
                {
                    isGet = false;
                }
            }
            if (isGet)
            {
                unlockAnim.SetTrigger("ObjectUnlocked");
                PlayerSave.Instance.D_UnlockedClothSet(area, 3, true);
            }
            PlayerSave.Instance.SaveDatas();
        }
    }
    private void curveToBag()
    {
        // The target is 25 pixels in from the screen's top-left corner, converted to world space;
        // z is copied from the object so the flight stays in its plane.
        pos = Camera.main.ScreenToWorldPoint(new Vector3(25,Camera.main.pixelHeight-25, 0));
        pos.z = gameObject.transform.position.z;
        theParticleSystem.Emit(Random.Range(12,20));
        // Disabling the collider stops further taps on the object while it is in flight.
        gameObject.GetComponent<BoxCollider2D>().enabled = false;
        StartCoroutine("CurveAction");
    }
    private IEnumerator CurveAction()
    {
        GameObject moveGameObject;
        if (isBigObject)
        {
            moveGameObject = gameObject.transform.GetChild(0).gameObject;
        }
        else
        {
            moveGameObject = gameObject;
            for (int i = 0; i < 5; i++)
            {
                transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
                yield return new WaitForSeconds(0);
            }
            Vector3 baseLocalScale = transform.localScale;
            // Each frame subtracts one fifteenth of the starting scale, so the scale reaches about
            // zero after 15 frames.
            for (int i = 0; i < 15; i++)
            {
                transform.localScale = new Vector3(transform.localScale.x - baseLocalScale.x / 15, transform.localScale.y - baseLocalScale.y / 15, transform.localScale.z - baseLocalScale.z / 15);
                yield return new WaitForSeconds(0);
            }
        }
        // Step size is one 120th of the root's distance to the target. For example, 12 units gives
        // 0.12, and the first loop then moves 0.24 toward the target each frame.
        float dist = Vector3.Distance(pos, transform.position);
        dist /= 120;
        for (int i = 0; i < 30; i++)
        {
            if (i % 2 == 1)
            {
                theParticleSystem.Emit(Random.Range(0, 3));
            }
            moveGameObject.transform.position = Vector3.MoveTowards(moveGameObject.transform.position, pos, dist * 2);
            // The second move nudges toward a point offset down-left by 0.1 times (2 XOR i), for
            // example 0.6 when i is 4, but MoveTowards caps each nudge at dist.
            moveGameObject.transform.position = Vector3.MoveTowards(moveGameObject.transform.position, new Vector3(moveGameObject.transform.position.x - .1f * (2 ^ i), moveGameObject.transform.position.y - .1f * (2 ^ i), moveGameObject.transform.position.z), dist);
            yield return new WaitForSeconds(0);
        }
        for (int i = 0; i < 30; i++)
        {
            if (i % 2 == 1)
            {
                theParticleSystem.Emit(Random.Range(0, 3));
            }
            moveGameObject.transform.position = Vector3.MoveTowards(moveGameObject.transform.position, pos, dist);
            // The second phase moves dist per frame toward the target and drifts left and up
            // instead of down.
            moveGameObject.transform.position = Vector3.MoveTowards(moveGameObject.transform.position, new Vector3(moveGameObject.transform.position.x - .1f * (2 ^ (30-i)), moveGameObject.transform.position.y + .1f * (2 ^ (30-i)), gameObject.transform.position.z), dist);
            yield return new WaitForSeconds(0);
        }
        theParticleSystem.Emit(Random.Range(15, 30));
        // Waits 8 seconds after the final burst before destroying a small object; a big object
        // stays where it is.
        yield return new WaitForSeconds(8);
        if (!isBigObject)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Builds a DOTween sequence: grow by a relative 0.5 while moving to the screen centre over
    /// appearTime, hold for displayTime, then shrink to zero while moving to the bottom-left corner
    /// over disappearTime.
    /// </summary>
    private void disapearAnimation()
    {
        Sequence mySequence = DOTween.Sequence();
        Vector3 startPos = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
        startPos.z = transform.position.z;
        Vector3 endPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 0));
        endPos.z = transform.position.z;
        mySequence.Append(transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), appearTime).SetRelative().SetEase(appearEase)).Join(transform.DOMove(endPos, appearTime).SetEase(appearEase)).AppendInterval(displayTime).Append(transform.DOScale(Vector3.zero, disappearTime).SetEase(disappearEase)).Join(transform.DOMove(startPos, disappearTime).SetEase(disappearEase));
    }
}
