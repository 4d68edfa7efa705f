/*
 * A jungle variant of the tile puzzle. It uses occupancy-aware drops and per-tile feedback, and
 * finishes when every tile sits on its positionToGo. A tile already on its target cannot be picked
 * up again. Drags are confined to a rectangle in world space. A drop is accepted only on a
 * ZoneTaquin whose occupied flag is false, and the flag then moves from the old zone to the new
 * one. When every tile is placed, play stops and an end particle animation is triggered instead of
 * the star screen.
 */
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class TaquinManagerJungle : TaquinManager
{
    [SerializeField] private Animator anParticuleSystem;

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

                    // The extra condition locks tiles that are already correctly placed, so solved
                    // tiles stay put.
                    if (Physics.Linecast(mousePos, new Vector3(mousePos.x, mousePos.y, 1), out hit2d) && Input.GetMouseButtonDown(0) && hit2d.collider.tag == "Taquin" && hit2d.collider.GetComponent<TaquinObject>().positionActuelle != hit2d.collider.GetComponent<TaquinObject>().positionToGo)
                    {
                        objectDraging = hit2d.collider.gameObject;
                        objectDraging.GetComponent<Collider>().enabled = false;
                        isDraging++;
                        source.PlayOneShot(drag);
                    }
                }
                break;

            case 1:

                // Each axis is updated only while the pointer is inside ±8.25 on x and ±4.05 on y.
                // If the pointer leaves on one side, that axis freezes at its last value while the
                // other keeps following.
                float Xleft = -8.25f;
                float Xright = 8.25f;

                float Ydown = -4.05f;
                float Yup = 4.05f;

                if (mousePos.y > Ydown && mousePos.y < Yup)
                {
                    objectDraging.transform.position = new Vector3(objectDraging.transform.position.x, mousePos.y, objectDraging.transform.position.z);
                }

                if (mousePos.x > Xleft && mousePos.x < Xright)
                {
                    objectDraging.transform.position = new Vector3(mousePos.x, objectDraging.transform.position.y, objectDraging.transform.position.z);
                }
                if (Input.GetMouseButtonUp(0))
                {
                    RaycastHit hit2d;
                    // Occupied zones reject drops, so two tiles never share a zone.
                    if (Physics.Linecast(mousePos, new Vector3(mousePos.x, mousePos.y, 1), out hit2d) && hit2d.collider.tag == "Zone" && hit2d.collider.GetComponent<ZoneTaquin>().occupied == false)
                    {
                        hit2d.collider.GetComponent<ZoneTaquin>().occupied = true;
                        // The old zone must be freed before positionActuelle is overwritten,
                        // because after that the old zone can no longer be reached.
                        objectDraging.GetComponent<TaquinObject>().positionActuelle.GetComponent<ZoneTaquin>().occupied = false;
                        objectDraging.GetComponent<TaquinObject>().positionActuelle = hit2d.collider.gameObject;
                        objectDraging.GetComponent<Collider>().enabled = true;
                        objectDraging.GetComponent<TaquinObject>().positionActuelle.GetComponent<Animator>().SetTrigger("Case_Bounce");
                        if (objectDraging.GetComponent<TaquinObject>().positionActuelle == objectDraging.GetComponent<TaquinObject>().positionToGo)
                        {
                            source.PlayOneShot(dropOk);
                            objectDraging.GetComponent<TaquinObject>().positionActuelle.GetComponent<Animator>().SetTrigger("Case_Validated");
                            objectDraging.GetComponent<TaquinObject>().positionToGo.GetComponentInChildren<ParticleSystem>().Emit(Random.Range(5, 9));
                        }
                        else
                        {
                            source.PlayOneShot(drop);
                        }
                        objectDraging = null;
                        isDraging = 0;
                        isItFinnish();
                    }
                    else
                    {
                        source.PlayOneShot(drop);
                        objectDraging.GetComponent<Collider>().enabled = true;
                        objectDraging.GetComponent<TaquinObject>().positionActuelle.GetComponent<Animator>().SetTrigger("Case_Bounce");
                        objectDraging = null;
                        isDraging = 0;
                    }
                }
                break;
        }
    }

    public override void isItFinnish()
    {
        howManyGood = 0;
        foreach (GameObject taquin in taquins)
        {
            // Unlike the base check, positionsEnd is ignored here; only matching the tile's own
            // positionToGo counts.
            if (taquin.GetComponent<TaquinObject>().positionActuelle == taquin.GetComponent<TaquinObject>().positionToGo)
            {
                howManyGood++;
            }
        }

        if (howManyGood == taquins.Length)
        {
            // Clearing inMiniGame stops the drag and timer loop in Update, so no further input is
            // handled.
            inMiniGame = false;
            anParticuleSystem.SetTrigger("end_particle");

            // save
            if (PlayerSave.Instance.D_ReflexionHightScoreGet(area) < score)
            {
                PlayerSave.Instance.D_ReflexionHightScoreSet(area, (int)score);
            }

            // i wanna play again
            PlayerSave.Instance.LastGame = PlayerSave.LastGameType.Reflexion;

        }
    }
}
