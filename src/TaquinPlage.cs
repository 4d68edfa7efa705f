/*
 * A beach variant of the tile puzzle, where a tile may only be dropped on its own target zone. It
 * has its own Update, which runs while not paused and not on the end screen, without checking the
 * tutorial flag. A drop anywhere else plays the drop sound and leaves positionActuelle unchanged.
 * Completion is still decided by the inherited isItFinnish, so each target must also be listed in
 * positionsEnd.
 */
using UnityEngine;

[System.Serializable]
public class TaquinPlage : TaquinManager
{
    private void Update()
    {
        if (inMiniGame && !inPause && !inEndScreenShow)
        {
            inPlay();
            timerChange();
        }
    }

    public override void inPlay()
    {
        Vector3 mousePos = Input.mousePosition;
        mousePos.z = -1f;
        mousePos = Camera.main.ScreenToWorldPoint(mousePos);

        switch (isDraging)
        {
            case 0:
                {
                    RaycastHit hit2d;

                    if (Physics.Linecast(mousePos, new Vector3(mousePos.x, mousePos.y, 1), out hit2d) && Input.GetMouseButtonDown(0) && hit2d.collider.tag == "Taquin")
                    {
                        objectDraging = hit2d.collider.gameObject;

                        source.PlayOneShot(drag);

                        objectDraging.GetComponent<Collider>().enabled = false;
                        isDraging++;
                    }

                }
                break;

            case 1:
                {
                    objectDraging.transform.position = new Vector3(mousePos.x, mousePos.y, -0.7f);

                    if (Input.GetMouseButtonUp(0))
                    {
                        RaycastHit hit2d;
                        if (Physics.Linecast(mousePos, new Vector3(mousePos.x, mousePos.y, 1), out hit2d) && hit2d.collider.tag == "Zone")
                        {

                            // Only the tile's own positionToGo accepts it, so positionActuelle is
                            // only ever set to a correct zone.
                            if (hit2d.collider.gameObject == objectDraging.GetComponent<TaquinObject>().positionToGo)
                            {
                                objectDraging.GetComponent<TaquinObject>().positionActuelle = hit2d.collider.gameObject;

                                objectDraging.GetComponent<Collider>().enabled = true;
                                objectDraging = null;
                                isDraging = 0;
                                source.PlayOneShot(dropOk);
                                // Called only after a correct placement, since no other drop can
                                // change the count.
                                isItFinnish();
                                
                            }
                            else
                            {
                                source.PlayOneShot(drop);
                                objectDraging.GetComponent<Collider>().enabled = true;
                                objectDraging = null;
                                isDraging = 0;
                            }
                        }
                        else
                        {
                            source.PlayOneShot(drop);

                            objectDraging.GetComponent<Collider>().enabled = true;
                            objectDraging = null;
                            isDraging = 0;
                        }
                    }
                }
                break;
        }
    }
}
