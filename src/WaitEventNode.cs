/*
 * An event node that ends itself once a set number of seconds of game time has passed since it
 * started.
 */
using UnityEngine;

public class WaitEventNode : ZEventNode {

	private float timeToWait;
	private float startTime;

	public WaitEventNode(string name, bool nodeIsBlocking, float waitTime) : base(name, nodeIsBlocking)
	{
		timeToWait = waitTime;
	}

	public override void startLocal()
	{
		startTime = Time.time;
	}

	public override void updateLocal()
	{
		float elapsedTime = Time.time-startTime;
		// A zero or negative wait ends on the first update.
		if (elapsedTime >= timeToWait)
		{
			endLocal();
		}
	}
}
