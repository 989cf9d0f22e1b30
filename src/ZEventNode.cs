using System.Collections.Generic;

/// <summary>
/// A node of a ZEventTree. Its own work starts on its first update (startLocal) and runs in
/// updateLocal until a subclass calls endLocal. Then its children run in the order added; a
/// blocking child holds back the siblings after it until it completes. The node is complete when
/// its own work and all its children are.
/// </summary>
public class ZEventNode
{
	private string nodeName;
	private bool isBlocking;
	private List<ZEventNode> children = new List<ZEventNode>();
	private bool isStarted;
	private bool isLocalComplete;

	public ZEventNode(string name, bool nodeIsBlocking)
	{
		nodeName = name;
		isBlocking = nodeIsBlocking;
	}

	public bool isComplete { get; private set; }

	public void addChild(ZEventNode node)
	{
		children.Add(node);
	}

	public void update()
	{
		if (isComplete)
		{
			return;
		}

		if (!isStarted)
		{
			isStarted = true;
			startLocal();
		}

		if (!isLocalComplete)
		{
			updateLocal();
			if (!isLocalComplete)
			{
				return;
			}
		}

		// Children start in the same update in which the work before them ends.
		bool allComplete = true;
		for (int i = 0; i < children.Count; i++)
		{
			ZEventNode child = children[i];
			child.update();
			if (!child.isComplete)
			{
				allComplete = false;
				if (child.isBlocking)
				{
					break;
				}
			}
		}
		isComplete = allComplete;
	}

	public virtual void startLocal()
	{
	}

	public virtual void updateLocal()
	{
	}

	/// <summary>
	/// Ends this node's own work; its children then run, from the same update on.
	/// </summary>
	public void endLocal()
	{
		isLocalComplete = true;
	}
}
