/*
 * Has the firehose boss perform a throw. ThrowInit receives this node's startThrowTime and
 * throwDamage, then Throw runs with a callback that finishes the node. ForceStop stops the boss
 * only while the node is active, then calls the base stop.
 */
using UnityEngine;

[Category("Zombie/Firehose")]
public class FirehoseBossThrowNode : LogicNode
{
    public float startThrowTime;
    public float throwDamage;

    private ZombieFirehoseBoss butcher;

    public override void OnUpdateStart()
    {
        if (LogicRoot.bossInstance != null && LogicRoot.bossInstance is ZombieFirehoseBoss)
        {
            butcher = LogicRoot.bossInstance as ZombieFirehoseBoss;
        }
        butcher.ThrowInit(this);

        butcher.Throw(delegate()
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
