/*
 * Runs a tutorial version of the placement puzzle that locks pieces once they reach their target
 * and drives the tutorial animations. EndTheTutorial hides the tutorial panel, shows a hand hint
 * and enables play, and every release then hides the hand through StopTutoHand. inPlay follows the
 * base two-state drag machine, but the piece follows the cursor without bounds and cannot be
 * swapped with a piece already on its target. Completion plays a fanfare, advances and saves the
 * tutorial step on PlayerSave, and shows the end animation instead of scoring.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public class PuzzleManagerTuto : PuzzleManager
{
    /// <summary>
    /// Animator for the hand hint ("beginHandShow", "endHandShow") and for the completion screen
    /// ("endShow").
    /// </summary>
    [SerializeField]
    Animator anEnd;
    /// <summary>
    /// Animator for the tutorial panel, hidden by EndTheTutorial.
    /// </summary>
    [SerializeField]
    Animator anTuto;

    protected override void Start()
    {
        base.Start();
    }

    public override void inPlay()
    {
        Vector3 position = Input.mousePosition;
        position.z = -1;
        Vector3 take = Camera.main.ScreenToWorldPoint(position);
        switch (isDraging)
        {
            case 0:
                if (Physics.Linecast(take, new Vector3(take.x, take.y, 1), out hit))
                {
                    // Only pieces tagged "Taquin" can be picked up, so pieces retagged
                    // "TaquinPlaced" on reaching their target stay where they are.
                    if (Input.GetMouseButtonDown(0) && hit.collider.tag == "Taquin")
                    {
                       
                        objectDraging = hit.collider.gameObject;
                        objectDraging.GetComponent<Collider>().enabled = false;
                        objectDraging.GetComponent<Renderer>().sortingOrder = 5;
                        isDraging += 1;
                        source.PlayOneShot(drag);
                        
                        
                    }
                }
                break;
            case 1:
                // No bounds here: both axes follow the cursor every frame while the button is
                // held.
                objectDraging.transform.position = new Vector3(take.x, take.y, objectDraging.transform.position.z);
                if (Input.GetMouseButtonUp(0))
                {
                    //Un taquin est sélectionner et je lache le boutton
                    if (Physics.Linecast(take, new Vector3(take.x, take.y, 1), out hit) && ((hit.collider.tag == "Zone" && !hit.collider.GetComponent<ZoneTaquin>().occupied) || (hit.collider.tag == "Taquin" && hit.collider.GetComponent<TaquinObject>().positionActuelle != hit.collider.GetComponent<TaquinObject>().positionToGo)))
                    {
                        if (hit.collider.tag == "Zone" && !hit.collider.GetComponent<ZoneTaquin>().occupied)
                        {
                            //Place l'objet à sa position ainsi que le prefab
                            objectDraging.GetComponent<TaquinObject>().positionActuelle = hit.collider.gameObject;
                            objectDraging.GetComponent<Collider>().enabled = true;

                            objectDraging.GetComponent<Renderer>().sortingOrder = 0;

                            //Et ont joue un son
                            if (objectDraging.GetComponent<TaquinObject>().positionActuelle == objectDraging.GetComponent<TaquinObject>().positionToGo)
                            {
                                source.PlayOneShot(dropOk);
                                objectDraging.GetComponent<SpriteRenderer>().sprite = objectDraging.GetComponent<TaquinObject>().finalSprite;
                                objectDraging.transform.GetChild(0).gameObject.SetActive(true);
                                objectDraging.transform.GetChild(1).gameObject.SetActive(true);
                                objectDraging.tag = "TaquinPlaced";
                            }
                            else
                            {
                                source.PlayOneShot(drop);
                            }

                            //fucking la fin du tuto !!!!!!!!!!
                            StopTutoHand();
                            objectDraging = null;
                            isDraging = 0;

                            isItFinnish();

                        }
                        else if (hit.collider.tag == "Taquin" && hit.collider.GetComponent<TaquinObject>().positionActuelle != hit.collider.GetComponent<TaquinObject>().positionToGo)
                        {
                            //Met l'objet déplacer en attente 
                            GameObject temporaire = objectDraging.GetComponent<TaquinObject>().positionActuelle;

                            //Place l'objet à sa nouvelle postion
                            objectDraging.GetComponent<TaquinObject>().positionActuelle = hit.collider.GetComponent<TaquinObject>().positionActuelle;
                            objectDraging.GetComponent<Collider>().enabled = true;

                            //Place le second à sa postion
                            hit.collider.GetComponent<TaquinObject>().positionActuelle = temporaire;

                           
                            objectDraging.GetComponent<Renderer>().sortingOrder = 0;

                            //La grosse condi pour parfois jouer un DropOk
                            if (objectDraging.GetComponent<TaquinObject>().positionActuelle == objectDraging.GetComponent<TaquinObject>().positionToGo)
                            {
                                objectDraging.GetComponent<SpriteRenderer>().sprite = objectDraging.GetComponent<TaquinObject>().finalSprite;
                                objectDraging.transform.GetChild(0).gameObject.SetActive(true);
                                objectDraging.transform.GetChild(1).gameObject.SetActive(true);
                                objectDraging.tag = "TaquinPlaced";
                                source.PlayOneShot(dropOk);
                            }
                            else
                            {
                                source.PlayOneShot(drop);
                            }

                            StopTutoHand();
                            // The swapped piece may also land on its own target. In that case it
                            // is finished the same way and its collider is disabled; otherwise the
                            // held piece's collider is re-enabled.
                            if(hit.collider.GetComponent<TaquinObject>().positionActuelle == hit.collider.GetComponent<TaquinObject>().positionToGo)
                            {
                                hit.collider.GetComponent<SpriteRenderer>().sprite = hit.collider.GetComponent<TaquinObject>().finalSprite;
                                hit.collider.tag = "TaquinPlaced";
                                hit.collider.transform.GetChild(0).gameObject.SetActive(true);
                                hit.collider.transform.GetChild(1).gameObject.SetActive(true);
                                hit.collider.GetComponent<Collider>().enabled = false;

                            }
                            else
                            {
                                objectDraging.GetComponent<Collider>().enabled = true;
                            }
                            objectDraging = null;
                            isDraging = 0;

                            isItFinnish();
                        }
                    }
                    else
                    {
                        // Cancel: the piece keeps its slot, and the hand hint is still hidden.
                        StopTutoHand();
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
        // Counts the pieces on positionToGo. When all of them match, the run ends.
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
            source.PlayOneShot(fanfare);
            // The step is added before SaveDatas, so the saved data includes it.
            PlayerSave.Instance.tutoStepAdd();
            anEnd.SetTrigger("endShow");
            PlayerSave.Instance.SaveDatas();
        }
    }

    /// <summary>
    /// Left empty, so the tutorial awards no high score or stars.
    /// </summary>
    public override void SetHighScoreAndStars()
    {
    }

    /// <summary>
    /// Switches from the tutorial panel to play. It swaps the animations, clears inTutoShow and
    /// sets inMiniGame, which isItFinnish clears again on completion.
    /// </summary>
    public void EndTheTutorial()
    {
        anTuto.SetTrigger("endShow");//hand tuto
        anEnd.SetTrigger("beginHandShow");//Yo wesh la hand tuto
        inTutoShow = false;
        inMiniGame = true;
    }

    /// <summary>
    /// Called on every release in inPlay to hide the hand hint.
    /// </summary>
    public void StopTutoHand()
    {
        anEnd.SetTrigger("endHandShow");
    }

}
