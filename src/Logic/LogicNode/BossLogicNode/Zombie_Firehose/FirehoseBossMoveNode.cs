/*
 * Moves the firehose boss to bossPosition at moveSpeed. It binds the current ZombieFirehoseBoss,
 * calls BossMoveInit with this node and then MoveTo. The node finishes when the boss calls back or
 * when Finish is called.
 */
using UnityEngine;

[Category("Zombie/Firehose")]
public class FirehoseBossMoveNode : LogicNode
{
    /// <summary>
    /// Boss预制体所在的位置
    /// </summary>
    public Vector3 bossPosition;

    public float moveSpeed = 11.0f;

    private ZombieFirehoseBoss firehoseBoss;

    public override void OnUpdateStart()
    {
        if (LogicRoot.bossInstance != null && LogicRoot.bossInstance is ZombieFirehoseBoss)
        {
            firehoseBoss = LogicRoot.bossInstance as ZombieFirehoseBoss;
        }
        firehoseBoss.BossMoveInit(this);
        firehoseBoss.MoveTo(bossPosition, delegate()
        {
            DoFinish();
        });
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
