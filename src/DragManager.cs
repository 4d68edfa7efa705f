using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using pinpin;
[RequireComponent(typeof(Graphic))]
public class DragManager : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField]
    private DialogueArea manager;
    
    [SerializeField]
    private Transform target;

    private Vector2 cameraSize;
    private bool m_onDrag = false;

    private Vector3 targetPosition;
    // pour la fleche qui zoom
    [SerializeField]
    private GameObject arrowTuto;
    private Vector2 beginPos;
    private bool alreadyMove;

    private bool moveByClicking;

    private float timeBeforeMoveBase = .3f;
    private float timeBeforeMove;
    [SerializeField]
    private CameraFollowX cameraFollow;
    private Vector3 centerOfTheEnv;


    void Update()
    {
        if (arrowTuto != null)
        {
            // Si il y a la flêche à faire bouger et qu'elle a pas eu lieu 
            if (!alreadyMove)
            {
                // Si on est dans un dialogue 
                if (DialogManager.inDialogue)
                {
                    // on cache la fléche
                    arrowTuto.SetActive(false);
                }
                else
                {
                    // sinon dans le cas ou elle était caché on l'affiche
                    arrowTuto.SetActive(true);
                }
            }
        }
        // pour déplacer si on clic avec la souri 
        if (!DialogManager.inDialogue && !DialogManager.inChoice)
        { 
            // Edge panning is skipped while a drag is in progress, so the two never add up.
            if (!m_onDrag)
            {
                if (Input.GetMouseButton(0))
                {
                    // à gauche
                    if (Input.mousePosition.x < Screen.width / 8)
                    {
                        // The edge must be held for 0.3 s before panning, so a quick click near
                        // the edge does not move the map. After that it moves 15 units per second.
                        if (timeBeforeMoveBase > timeBeforeMove)
                        {
                            timeBeforeMove += Time.deltaTime;
                        }
                        else
                        {
                            moveByClicking = true;
                            targetPosition.x -= Time.deltaTime * 15;
                            if (!alreadyMove && arrowTuto != null)
                            {
                                arrowTuto.SetActive(false);
                                alreadyMove = true;
                            }
                        }
                    }
                    // à droite
                    else if (Input.mousePosition.x > Screen.width - Screen.width / 8)
                    {
                        if (timeBeforeMoveBase > timeBeforeMove)
                        {
                            timeBeforeMove += Time.deltaTime;
                        }
                        else
                        {
                            moveByClicking = true;
                            targetPosition.x += Time.deltaTime * 15;
                            if (!alreadyMove && arrowTuto != null)
                            {
                                arrowTuto.SetActive(false);
                                alreadyMove = true;
                            }
                        }
                    }
                    // en bas
                    else if (Input.mousePosition.y < Screen.height / 8)
                    {
                        if (timeBeforeMoveBase > timeBeforeMove)
                        {
                            timeBeforeMove += Time.deltaTime;
                        }
                        else
                        {
                            moveByClicking = true;
                            targetPosition.y -= Time.deltaTime * 15;
                            if (!alreadyMove && arrowTuto != null)
                            {
                                arrowTuto.SetActive(false);
                                alreadyMove = true;
                            }
                        }
                    }
                    // en haut
                    else if (Input.mousePosition.y > Screen.height - Screen.height / 8)
                    {
                        if (timeBeforeMoveBase > timeBeforeMove)
                        {
                            timeBeforeMove += Time.deltaTime;
                        }
                        else
                        {
                            moveByClicking = true;
                            targetPosition.y += Time.deltaTime * 15;
                            if (!alreadyMove && arrowTuto != null)
                            {
                                arrowTuto.SetActive(false);
                                alreadyMove = true;
                            }
                        }
                    }
                    // au milieu de l'écran
                    else
                    {
                        moveByClicking = false;
                        timeBeforeMove = 0;
                    }
                }
                // si on fait pas le swipe 
                else
                {
                    moveByClicking = false;
                    timeBeforeMove = 0;
                }
            }
            // pas pour la camera car si on swipe à gauche on va à droite et si on clic avec la souri on go dans le même sense pécho org 
        }
        // Written every frame, so targetPosition is the only source of the target's position.
        target.position = targetPosition;
        cameraFollow.targetPositionReplace();
        targetPosition = target.position;

    }
    //fonction qui détecte quand la souri est préssée en commençant le swipe sur les parties de la carte faut pas que ce soit dans un dialogue ou une autre ui
    public void OnBeginDrag(PointerEventData eventData)
    {
        m_onDrag = true;
        if (arrowTuto != null)
        {
            beginPos.x = target.position.x;
            beginPos.y = target.position.y;
            arrowTuto.GetComponent<Animator>().speed = 0;
        }
    }
    // drag (quand on est en train de swipe)
    public void OnDrag(PointerEventData data)
    {
        if (m_onDrag && !DialogManager.inChoice && !DialogManager.inDialogue && !UiInventoryButtons.inventoryOpen && !UiInventoryButtons.menuOpen && !moveByClicking)
        {
            targetPosition = target.position;
            // Converts pixels to world units, opposite to the finger and 1.5× faster. For example,
            // with orthographic size 5 at 1920×1080, the width is 17.78 units, so a 100 px drag
            // moves about 1.39 units.
            targetPosition.x += -data.delta.x * 1.5f * (2 * cameraSize.x) / Screen.width;
            targetPosition.y += -data.delta.y * 1.5f * (2 * cameraSize.y) / Screen.height;

            target.position = targetPosition;

            if (arrowTuto != null)
            {
                if (!alreadyMove)
                {
                    // si la distance du swipe est supérieur à 2 on kill la flêche
                    if (Vector2.Distance(beginPos, new Vector2(targetPosition.x, targetPosition.y)) > 2)
                    {
                    
                        arrowTuto.SetActive(false);
                        alreadyMove = true;
                    }
                }
            }
        }
    }
    // quand lexpierence du swipe est fini dans le cas ou si on a une flêche et que la flêche à rien fait on remet l'annimation
    public void OnEndDrag(PointerEventData eventData)
    {
        m_onDrag = false;
        if (arrowTuto != null)
        {

            if (!alreadyMove)
            {
                if (Vector2.Distance(beginPos, new Vector2(targetPosition.x, targetPosition.y)) > 2)
                {

                    arrowTuto.SetActive(false);
                    alreadyMove = true;
                }
                else
                {
                    // A short drag resumes the arrow animation that OnBeginDrag paused.
                    arrowTuto.GetComponent<Animator>().speed = 1;
                }
            }

        }

    }

    /// <summary>
    /// Half-extents of the view in world units. This is computed once in Start, so a later screen
    /// resize is not picked up.
    /// </summary>
    private void calculateCameraSize()

    {
        float width = Camera.main.orthographicSize * Screen.width / Screen.height;
        cameraSize = new Vector2(width, Camera.main.orthographicSize);
    }
    void Start()
    {
        // il y a des endroits où je suis obligé de récupérer la position de là où l'on est (souvent ce serra la ruine entrée mais je voudrais en faire aussi pr la base (pcq'il arrive des fois qu'on se load de cette map mais je le ferrai au moment où je load des scènes))
        targetPosition = new Vector3(PlayerSave.Instance.cameraPositionGet(manager.area)[0], PlayerSave.Instance.cameraPositionGet(manager.area)[1], 0);
        // The TutoPart2 scene starts the camera at the position saved for "ruins".
        if (SceneManager.GetActiveScene().name.Contains("TutoPart2"))
        {
            targetPosition = new Vector3(PlayerSave.Instance.cameraPositionGet("ruins")[0], PlayerSave.Instance.cameraPositionGet("ruins")[1], 0);
        }
        calculateCameraSize();
        // si c'est pas les ruines et que l'hitbox a déjà été activée on déactive l'annimation pour pas perturber le joueur
        if (!manager.area.Contains("ruins"))
        {
            // The arrow is hidden once the player has already entered this area.
            if (PlayerSave.Instance.D_EnterAreaGet(manager.area) > -1 && arrowTuto != null)
            {
                arrowTuto.SetActive(false);
                alreadyMove = true;
            }
        }

    }
}
