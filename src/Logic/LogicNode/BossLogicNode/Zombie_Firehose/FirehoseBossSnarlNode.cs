/*
 * Runs the firehose boss's snarl phase. It binds the current ZombieFirehoseBoss into a field named
 * butcher and passes this node's duration, interval, count and break flag through SnarlInit. It
 * then starts Snarl and finishes on its callback. ForceStop halts the boss only while the node is
 * active.
 */
using UnityEngine;

[Category("Zombie/Firehose")]
public class FirehoseBossSnarlNode : LogicNode
{
    public float duration = 5.0f;

    public float startSnarlInterval = 2f;
    public float snarlInterval = 5.0f;

    public int snarlCount = 1;

    public bool isSnarlBreakHpPercent = true;

    private ZombieFirehoseBoss butcher;

    public override void OnUpdateStart()
    {
        if (LogicRoot.bossInstance != null && LogicRoot.bossInstance is ZombieFirehoseBoss)
        {
            butcher = LogicRoot.bossInstance as ZombieFirehoseBoss;
        }
        butcher.SnarlInit(this);
        butcher.Snarl(delegate()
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
    public override void ForceStop()
    {
        if(isActive)
        {
            butcher.ForceStop();
        }
        base.ForceStop();
    }
}
