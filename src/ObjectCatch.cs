/*
 * Moves a spawned object left to its finisher point each frame during play and handles its catch
 * by the player, changing the shared manager's score or ending the game.
 */
using UnityEngine;

public class ObjectCatch : MonoBehaviour
{
	public float speed;
	public Vector3 finisher = new Vector3(0, 0, 0);
	private CatcherGameManager catcherGame;
	private AudioSource source;

	[SerializeField]
	private AudioClip goodSound;
	[SerializeField]
	private AudioClip badSound;

	// Use this for initialization
	void Start()
	{
		// Looks up the object named Manager and shares its audio source for hit sounds.
		catcherGame = GameObject.Find("Manager").GetComponent<CatcherSea>();
		source = catcherGame.source;
	}

	// Update is called once per frame
	void Update()
	{
		if(!catcherGame.inEndScreenShow && catcherGame.inMiniGame && !catcherGame.inPause)
        {
			gameObject.transform.position = Vector3.MoveTowards(transform.position, finisher, speed * Time.deltaTime);

			// Movement uses speed as units per second; within 0.2 of the target the object is
			// removed.
			if (Vector3.Distance(transform.position, finisher) < 0.2f)
			{
				Destroy(gameObject);
			}
		}		
	}

	void OnTriggerEnter()
	{
		if (gameObject.tag == "Scoring")
		{
			source.PlayOneShot(goodSound);
			catcherGame.score++;
			catcherGame.scoreText();
			catcherGame.isItFinnish();
            catcherGame.AddObjectCacth();
            Destroy(gameObject);
		}
		else if (gameObject.tag == "Necessary")
		{
			source.PlayOneShot(goodSound);
			catcherGame.score++;
			catcherGame.scoreText();
			Destroy(gameObject);
		}
		else if (gameObject.tag == "Error")
		{
			source.PlayOneShot(badSound);
			catcherGame.LaunchEndScreen();
			catcherGame.SetHighScoreAndStars();
		}
	}

}
