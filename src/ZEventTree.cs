/*
 * Drives a tree of event nodes under an empty, non-blocking root. Nothing updates until start is
 * called. After that, each update advances the root until it completes, and the optional end
 * callback fires on the update where completion is seen.
 */
using UnityEngine;



public class ZEventTree
{
	public delegate void EndFunc();
	private ZEventTree.EndFunc mEndFunc;

	private ZEventNode root;
	private bool isStarted;
	public ZEventTree(ZEventTree.EndFunc func = null)
	{
		root  = new EmptyEventNode("root",false);
		isStarted = false;
		mEndFunc = func;
	}
	public ZEventNode Root
	{
		get{return root;}
	}

	public void start()
	{
		isStarted = true;
	}
	
	public void update()
	{
		if (isStarted)
		{
			if (!root.isComplete)
			{
				root.update();
				if (root.isComplete)
				{
					if(mEndFunc!=null)
						mEndFunc();
				}
			}
		}

	}


	public void addChildNode(ZEventNode parentNode, ZEventNode newNode)
	{
		parentNode.addChild(newNode);
	}

}
