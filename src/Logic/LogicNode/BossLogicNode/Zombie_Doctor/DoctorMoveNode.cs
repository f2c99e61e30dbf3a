/*
 * Moves the doctor boss to bossPosition. On start it binds the current ZombieDoctorBoss, calls
 * BossMoveInit with this node and then MoveTo. The node finishes on the boss's callback or when
 * Finish is called.
 */
using UnityEngine;

[Category("Zombie/Doctor")]
public class DoctorMoveNode : LogicNode
{
    /// <summary>
    /// Boss预制体所在的位置
    /// </summary>
    public Vector3 bossPosition;

    private ZombieDoctorBoss doctorBoss;

    public override void OnUpdateStart()
    {
        if (LogicRoot.bossInstance != null && LogicRoot.bossInstance is ZombieDoctorBoss)
        {
            doctorBoss = LogicRoot.bossInstance as ZombieDoctorBoss;
        }
        doctorBoss.BossMoveInit(this);
        doctorBoss.MoveTo(bossPosition, delegate()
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
