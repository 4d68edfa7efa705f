/*
 * Glides a puzzle piece toward its current slot, at z = -0.5, by at most speed units per frame
 * whenever the manager is not dragging it. AllpositionToGo lists every slot the manager accepts as
 * correct for this piece.
 */
using UnityEngine;

public class ObjectPuzzleFleuve : TaquinObject
{
    [Header("Added")]
    public GameObject[] AllpositionToGo;

    [SerializeField]
    PuzzleFleuveManager MycurrentTaquinManager;
    protected override void Update()
    {
        //Si l'objet n'est pas tenue et qu'il n'est pas à sa position
        if (MycurrentTaquinManager.objectDraging != this.gameObject)
        {
            if (Vector3.Distance(transform.position, positionActuelle.transform.position) > 0.05f)
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(positionActuelle.transform.position.x, positionActuelle.transform.position.y, -.5f), speed);
            }
        }
    }
}
