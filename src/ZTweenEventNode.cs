/*
 * Starts the wrapped tween when the node starts, and ends the node on any update that finds the
 * tween has ended.
 */
using UnityEngine;

public class ZTweenEventNode : ZEventNode {
	private ZTweenBase zTween;
	public ZTweenEventNode(string name, bool nodeIsBlocking, ZTweenBase tween) : base(name, nodeIsBlocking)
	{
		zTween = tween;
	}

	public override void startLocal()
	{
		zTween.Start ();
	}

	public override void updateLocal()
	{
		if (zTween.hasEnded)
		{
			endLocal();
		}
	}
}
