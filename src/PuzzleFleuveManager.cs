/*
 * Drives a drag-and-drop placement puzzle in which a piece may count as correct on any of several
 * slots. Each frame inPlay reads the cursor in world space and runs a two-state machine on
 * isDraging: 0 waits for a click on a "Taquin" piece, and 1 moves the held piece and handles the
 * release. A release onto a free "Zone" moves the piece there, a release onto another piece swaps
 * their slots, and anything else cancels. Correct drops play dropOk and call isItFinnish, which
 * ends the mini-game once every piece sits on one of its accepted slots.
 */
using UnityEngine;

public class PuzzleFleuveManager : PuzzleManager
{
   public override void inPlay()
    {
        Vector3 position = Input.mousePosition;
        position.z = -1;
        // Converts the cursor to world space. The segment from this point to z = 1 below finds the
        // collider under the cursor.
        Vector3 take = Camera.main.ScreenToWorldPoint(position);
        switch (isDraging)
        {
            case 0:
                // Only a piece tagged "Taquin" starts a drag. Its collider is turned off so the
                // release linecast finds what lies beneath it instead of the held piece, and
                // sorting order 5 draws it above the others.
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
                // Each axis follows the cursor only inside its bounds, so the piece stops at an
                // edge instead of leaving the board. With the cursor at x = 9, past maxMousePosx
                // of 8.25, x keeps its last value while y still follows.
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
                    if (Physics.Linecast(take, new Vector3(take.x, take.y, 1), out hit) && ((hit.collider.tag == "Zone" && !hit.collider.GetComponent<ZoneTaquin>().occupied) || hit.collider.tag == "Taquin"))
                    {
                        if (hit.collider.tag == "Zone" && !hit.collider.GetComponent<ZoneTaquin>().occupied)
                        {
                            //Place l'objet à sa position ainsi que le prefab
                            objectDraging.GetComponent<TaquinObject>().positionActuelle = hit.collider.gameObject;
                            objectDraging.GetComponent<Collider>().enabled = true;

                            objectDraging.GetComponent<Renderer>().sortingOrder = 0;

                            // The drop is correct when the new zone is one of the piece's accepted
                            // slots. The loop stops at the first match.
                            GameObject[] AllpositionToGo = objectDraging.GetComponent<ObjectPuzzleFleuve>().AllpositionToGo;
                            bool isInTheGuod = false;

                            for (int i = 0; i < AllpositionToGo.Length && isInTheGuod == false; i++)
                            {
                                if (AllpositionToGo[i] == hit.collider.gameObject)
                                {
                                    isInTheGuod = true;
                                }
                            }
                            //Et on joue un son
                            objectDraging = null;
                            isDraging = 0;
                            if (isInTheGuod)
                            {
                                source.PlayOneShot(dropOk);
                                isItFinnish();
                            }
                            else
                            {
                                source.PlayOneShot(drop);
                            }
                        }
                        else if (hit.collider.tag == "Taquin")
                        {
                            //Met l'objet déplacer en attente 
                            GameObject temporaire = objectDraging.GetComponent<TaquinObject>().positionActuelle;

                            GameObject temporaire2 = hit.collider.GetComponent<TaquinObject>().positionActuelle;

                            //Place l'objet à sa nouvelle postion
                            objectDraging.GetComponent<TaquinObject>().positionActuelle = temporaire2;
                            objectDraging.GetComponent<Collider>().enabled = true;

                            //Place le second à sa postion
                            hit.collider.GetComponent<TaquinObject>().positionActuelle = temporaire;

                            objectDraging.GetComponent<Renderer>().sortingOrder = 0;

                            GameObject[] AllpositionToGo = objectDraging.GetComponent<ObjectPuzzleFleuve>().AllpositionToGo;
                            bool isInTheGuod = false;

                            // Only the held piece is tested against its accepted slots. The
                            // swapped piece's new slot affects neither the sound nor whether
                            // isItFinnish is called, though isItFinnish counts it when it runs.
                            for (int i = 0; i < AllpositionToGo.Length && isInTheGuod == false; i++)
                            {
                                if (AllpositionToGo[i] == temporaire2)
                                {
                                    isInTheGuod = true;
                                }
                            }

                            objectDraging = null;
                            isDraging = 0;

                            //La grosse condi pour parfois jouer un DropOk
                            if ( isInTheGuod )
                            {
                                source.PlayOneShot(dropOk);
                                isItFinnish();
                            }
                            else
                            {
                                source.PlayOneShot(drop);
                            }

                            
                        }

                    }

                    else
                    {
                        // Cancel: the piece keeps its current slot and gets back its normal draw
                        // order and collision.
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
        // Counts one for each accepted slot a piece currently occupies. The game ends when the
        // count equals the number of pieces: for example, 4 pieces each on one accepted slot give
        // 4 == 4 and fire the end particle trigger.
        howManyGood = 0;

        foreach (GameObject i in taquins)
        {
            foreach (GameObject j in i.GetComponent<ObjectPuzzleFleuve>().AllpositionToGo)
            {
                if (i.GetComponent<TaquinObject>().positionActuelle == j)
                {
                    howManyGood += 1;
                }
            }
                     
        }

        if (howManyGood == taquins.Length)
        {
            inMiniGame = false;
            anParticuleSystem.SetTrigger("end_particle");//event
        }
    }
}
