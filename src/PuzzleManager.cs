/*
 * Runs a drag-and-drop placement puzzle in which each piece has a single target slot,
 * positionToGo. inPlay runs a two-state machine on isDraging: state 0 picks up a clicked "Taquin"
 * piece, and state 1 moves it within fixed bounds and handles the mouse release. A release onto a
 * free "Zone" places the piece, onto another piece swaps their slots, onto a "ZoneOut" parks it,
 * and anywhere else cancels. Pieces on a "Zone" slot are scaled to finalScale and others to
 * defaultScale. Every accepted release calls isItFinnish, which ends the mini-game once all pieces
 * are on positionToGo.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[System.Serializable]
public class PuzzleManager : TaquinManager
{
    [SerializeField]
    protected Animator anParticuleSystem;

    [Header ("Taquin Manager")]

    public float finalScale = 0.8066443f;
    public float defaultScale = 0.564651f;

    /// <summary>
    /// Bounds for the dragged piece's world x and y. As protected fields without SerializeField,
    /// they are not set from the Inspector, and subclasses read them.
    /// </summary>
    protected float minMousePosx = -8.25f;
    protected float maxMousePosx = 8.25f;
    protected float minMousePosy = -4.05f;
    protected float maxMousePosy = 4.05f;

    public override void inPlay()
    {
        Vector3 position = Input.mousePosition;
        position.z = -1;
        // World point under the cursor. The linecast from it to z = 1 finds the collider beneath.
        Vector3 take = Camera.main.ScreenToWorldPoint(position);
        switch (isDraging)
        {
            case 0:
                // Picking up a piece disables its collider so the release linecast hits the zone
                // or piece under it rather than the held piece. isDraging then becomes 1.
                if (Physics.Linecast(take, new Vector3(take.x, take.y, 1), out hit))
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        if (hit.collider.tag == "Taquin")
                        {
                            objectDraging = hit.collider.gameObject;
                            objectDraging.GetComponent<Collider>().enabled = false;
                            objectDraging.GetComponent<Renderer>().sortingOrder = 5;
                            isDraging += 1;
                            source.PlayOneShot(drag);
                        }
                    }
                }
                break;
            case 1:
                // The axes are clamped separately. If the cursor goes past y = 4.05, y stops at
                // its last value while x keeps following.
                if (take.y > minMousePosy && take.y < maxMousePosy) 
                {
                    objectDraging.transform.position = new Vector3(objectDraging.transform.position.x, take.y, objectDraging.transform.position.z);
                }
                if (take.x > minMousePosx && take.x < maxMousePosx)
                {
                    objectDraging.transform.position = new Vector3(take.x, objectDraging.transform.position.y, objectDraging.transform.position.z);
                }

                if (Input.GetMouseButtonUp(0))
                {
                    //Un taquin est sélectionner et je lache le boutton
                    if (Physics.Linecast(take, new Vector3(take.x, take.y, 1), out hit) && ((hit.collider.tag == "Zone" && !hit.collider.GetComponent<ZoneTaquin>().occupied) || hit.collider.tag == "Taquin" || hit.collider.tag == "ZoneOut"))
                    {
                        if (hit.collider.tag == "Zone" && !hit.collider.GetComponent<ZoneTaquin>().occupied)
                        {
                            //Place l'objet à sa position ainsi que le prefab
                            objectDraging.GetComponent<TaquinObject>().positionActuelle = hit.collider.gameObject;
                            objectDraging.GetComponent<Collider>().enabled = true;

                            // The new slot was just taken from a "Zone" hit, so this takes the
                            // finalScale path.
                            if (objectDraging.GetComponent<TaquinObject>().positionActuelle.tag == "Zone")
                            {
                                objectDraging.transform.localScale = new Vector3(finalScale, finalScale, finalScale);
                            }
                            else
                            {
                                objectDraging.transform.localScale = new Vector3(defaultScale, defaultScale, defaultScale);
                            }
                            objectDraging.GetComponent<Renderer>().sortingOrder = 0;

                            //Et ont joue un son
                            if (objectDraging.GetComponent<TaquinObject>().positionActuelle == objectDraging.GetComponent<TaquinObject>().positionToGo)
                            {
                                source.PlayOneShot(dropOk);
                            }
                            else
                            {
                                source.PlayOneShot(drop);
                            }

                            objectDraging = null;
                            isDraging = 0;

                            isItFinnish();

                        }
                        else if (hit.collider.tag == "Taquin")
                        {
                            //Met l'objet déplacer en attente 
                            GameObject temporaire = objectDraging.GetComponent<TaquinObject>().positionActuelle;

                            //Place l'objet à sa nouvelle postion
                            objectDraging.GetComponent<TaquinObject>().positionActuelle = hit.collider.GetComponent<TaquinObject>().positionActuelle;
                            objectDraging.GetComponent<Collider>().enabled = true;

                            //Place le second à sa postion
                            hit.collider.GetComponent<TaquinObject>().positionActuelle = temporaire;

                            //Met le premier objet à sa taille naturelle
                            if (objectDraging.GetComponent<TaquinObject>().positionActuelle.tag == "Zone")
                            {
                                objectDraging.transform.localScale = new Vector3(finalScale, finalScale, finalScale);
                            }
                            else
                            {
                                objectDraging.transform.localScale = new Vector3(defaultScale, defaultScale, defaultScale);
                            }

                            //Met le second objet à sa taille naturelle
                            if (hit.transform.GetComponent<TaquinObject>().positionActuelle.tag == "Zone")
                            {
                                hit.transform.localScale = new Vector3(finalScale, finalScale, finalScale);
                            }
                            else
                            {
                                hit.transform.localScale = new Vector3(defaultScale, defaultScale, defaultScale);
                            }

                            objectDraging.GetComponent<Renderer>().sortingOrder = 0;

                            //La grosse condi pour parfois jouer un DropOk
                            if (objectDraging.GetComponent<TaquinObject>().positionActuelle == objectDraging.GetComponent<TaquinObject>().positionToGo)
                            {
                                source.PlayOneShot(dropOk);
                            }
                            else
                            {
                                source.PlayOneShot(drop);
                            }

                            objectDraging = null;
                            isDraging = 0;

                            isItFinnish();
                        }

                        else if (hit.collider.tag == "ZoneOut")
                        {
                            // A ZoneOut release plays the plain drop sound and resets the piece to
                            // defaultScale. isItFinnish still runs afterwards.
                            objectDraging.GetComponent<TaquinObject>().positionActuelle = hit.collider.gameObject;
                            objectDraging.GetComponent<Collider>().enabled = true;

                            objectDraging.transform.localScale = new Vector3(defaultScale, defaultScale, defaultScale);

                            objectDraging.GetComponent<Renderer>().sortingOrder = 0;

                            source.PlayOneShot(drop);
                            objectDraging = null;
                            isDraging = 0;

                            isItFinnish();
                        }
                    }

                    else
                    {
                        // Cancel: the piece keeps its slot, so its scale is recomputed from that
                        // slot's tag and its draw order and collider are restored.
                        if (objectDraging.GetComponent<TaquinObject>().positionActuelle.tag == "Zone")
                        {
                            objectDraging.transform.localScale = new Vector3(finalScale, finalScale, finalScale);
                        }
                        else
                        {
                            objectDraging.transform.localScale = new Vector3(defaultScale, defaultScale, defaultScale);
                        }

                        objectDraging.GetComponent<Renderer>().sortingOrder = 0;
                        objectDraging.GetComponent<Collider>().enabled = true;
                        source.PlayOneShot(drop);
                        objectDraging = null;
                        isDraging = 0;
                    }
                }
                
                break;
        }
    }

    public override void isItFinnish()
    {
        // Recounts from zero on each call. Completion needs every piece on positionToGo: with 5 of
        // 6 correct, the game keeps running.
        howManyGood = 0;

        foreach (GameObject i in taquins)
        {
            if (i.GetComponent<TaquinObject>().positionActuelle == i.GetComponent<TaquinObject>().positionToGo)
            {
                howManyGood += 1;
                
            }
        }
        if(howManyGood == taquins.Length)
        {
            inMiniGame = false;
            anParticuleSystem.SetTrigger("end_particle");//event
        }
    }

}
