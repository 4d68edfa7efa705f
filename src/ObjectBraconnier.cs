using UnityEngine;

/// <summary>
/// A poacher spawned by its manager: it walks to the manager's posToGo, where it counts an error,
/// and tapping it first scores a point. Both remove it.
/// </summary>
public class ObjectBraconnier : MonoBehaviour
{
    public float speed;
    private BraconnierClass braconnierGame;

    // Use this for initialization
    private void Start()
    {
        // Needs an object named "Manager" holding a BraconnierClass (or subclass) in the scene.
        braconnierGame = GameObject.Find("Manager").GetComponent<BraconnierClass>();
    }

    // Update is called once per frame
    private void Update()
    {
        if (InPlay())
        {
            // speed is per second here, scaled by frame time.
            transform.position = Vector3.MoveTowards(transform.position, braconnierGame.posToGo.position, speed * Time.deltaTime);

            if (Vector3.Distance(transform.position, braconnierGame.posToGo.position) < 0.2f)
            {
                braconnierGame.errorChange(1);
                Destroy(gameObject);
            }
        }
    }

    private void OnMouseDown()
    {
        if (InPlay())
        {
            braconnierGame.scoreChange(1);
            Destroy(gameObject);
        }
    }

    private bool InPlay()
    {
        return braconnierGame.inMiniGame && !braconnierGame.inPause && !braconnierGame.inEndScreenShow;
    }
}
