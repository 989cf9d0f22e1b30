/// <summary>
/// A node with no work of its own, such as a tree's root: only its children run.
/// </summary>
public class EmptyEventNode : ZEventNode
{
	public EmptyEventNode(string name, bool nodeIsBlocking) : base(name, nodeIsBlocking)
	{
	}

	public override void startLocal()
	{
		endLocal();
	}
}
