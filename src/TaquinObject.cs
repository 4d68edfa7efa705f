/*
 * Keeps a piece on the slot object held in positionActuelle: it snaps there at start, then each
 * frame moves back toward it unless the manager reports it as dragged.
 */
using UnityEngine;

public class TaquinObject : MonoBehaviour
{
    public GameObject positionActuelle;
    public GameObject manager;
    public GameObject positionToGo;

    public float speed = 1f;
    [SerializeField] private TaquinManager _currentTaquinManager;
    
    [Header("OnlyForTuto")]
    public Sprite finalSprite;

    // Start is called before the first frame update
    void Start()
    {
        // Copies only the slot's x and y and keeps the piece's own z.
        transform.position = new Vector3(positionActuelle.transform.position.x,positionActuelle.transform.position.y, transform.position.z);
    }

    protected virtual void Update()
    {

        // Skipped while this piece is the manager's objectDraging. Movement stops once the piece
        // is within 0.05 units of the slot.
        if (_currentTaquinManager.objectDraging != gameObject && Vector3.Distance(transform.position, positionActuelle.transform.position) > 0.05f)
        {
            // speed is a distance per frame, not scaled by deltaTime. z is set to -0.5.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(positionActuelle.transform.position.x, positionActuelle.transform.position.y, -0.5f), speed);
        }
    }
}
