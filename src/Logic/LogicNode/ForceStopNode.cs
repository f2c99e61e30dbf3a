/*
 * Stops a configured list of other logic nodes. On start it calls ForceStop on each non-null entry
 * in stopNodes, in list order. It then finishes within the same start call.
 */
using UnityEngine;
using System.Collections.Generic;
[Category("Logic")]
public class ForceStopNode : LogicNode
{

    public List<LogicNode> stopNodes = new List<LogicNode>();

    public override void OnUpdateStart()
    {
        int nodeCount = stopNodes.Count;

        for (int i = 0; i < nodeCount; i++)
        {
            var node = stopNodes[i];
            if(node != null)
            {
                node.ForceStop();
            }
        }
        
        DoFinish();
    }

    public override void OnCreated()
    {
    }

	public override void OnUpdate(float ftime, float fdeltaTime)
	{
		
	}

    public void Finish()
    {
        DoFinish();
    }
}
