/*
 * Moves the butcher boss to a fixed point. On start it binds the current ZombieBossButcher, passes
 * this node to BossMoveInit and calls MoveTo with bossPosition. The node finishes when the boss
 * calls back, or earlier through Finish. ForceStop halts the boss only while the node is active,
 * then runs the base stop.
 */
using UnityEngine;

[Category("Zombie/Butcher")]
public class ButcherMoveNode : LogicNode
{
    /// <summary>
    /// Boss预制体所在的位置
    /// </summary>
    public Vector3 bossPosition;

    /// <summary>
    /// Boss是否跑动
    /// </summary>
    public bool isRunAway = false;

    /// <summary>
    /// Boss移动的速度
    /// </summary>
    public float desiredSpeed = 6.0f;

    private ZombieBossButcher butcher;

    public override void OnUpdateStart()
    {
        if (LogicRoot.bossInstance != null && LogicRoot.bossInstance is ZombieBossButcher)
        {
            butcher = LogicRoot.bossInstance as ZombieBossButcher;
        }
        butcher.BossMoveInit(this);
        butcher.MoveTo(bossPosition, delegate()
            {
                DoFinish();
            });
    }

    public override void ForceStop()
    {
        if(isActive)
        {
            butcher.ForceStop();
        }
        base.ForceStop();
    }

    public override void OnCreated()
    {
    }
    
    public override void OnUpdate(float ftime, float fdeltaTime)
	{
		
	}

    public  void Finish()
    {
        DoFinish();
    }
}
