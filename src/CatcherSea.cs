/*
 * Drives the shared catcher logic: spawning and timing each frame while playing, catcher movement
 * in FixedUpdate.
 */
using UnityEngine;

[System.Serializable]
public class CatcherSea : CatcherGameManager
{
	protected virtual void Update()
	{
		if(!inEndScreenShow && inMiniGame && !inPause)
        {
			spawn();
			timerChange();
		}
	}
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        positionCharacter();
    }
	
}
