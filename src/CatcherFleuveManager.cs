/*
 * Extends the sea catcher with road pieces spawned on a countdown from the right edge, and pauses
 * an engine sound whenever play is not active.
 */
using UnityEngine;
using UnityEngine.UI;

public class CatcherFleuveManager : CatcherSea
{
	[SerializeField]
	private GameObject[] roads;
	private float timerSpawnRoads;
	[SerializeField]
	private float timerSpawnRoadsBase;

	[SerializeField]
	private AudioSource motor;

	public virtual void spawnRoad()
	{
		timerSpawnRoads -= Time.deltaTime;
		if(timerSpawnRoads <= 0)
        {
			GameObject element = Instantiate(roads[Random.Range(0, roads.Length)]);
			// A late tick shifts x left by the overshoot times speed, e.g. -0.1 × 0.08 gives
			// 15.992; adding the base next keeps that remainder for the following countdown.
			element.transform.position = new Vector3(16+timerSpawnRoads*speedForTheObectCatch, 0, 0);
			timerSpawnRoads += timerSpawnRoadsBase;
		}
	}

	protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
	{
        base.Update();
        if(!inEndScreenShow && inMiniGame && !inPause)
        {
			spawnRoad();
			if (!motor.isPlaying)
			{
				motor.UnPause();
			}
		}
        else if (motor.isPlaying)
        {
			motor.Pause();
		}
	}
}
