/*
 * Holds the doctor boss in its stand phase. On start it binds the current ZombieDoctorBoss and
 * passes this node's call, telecontrol and laugh timings, HpCutPercent and summon waves through
 * BossStopInit. It then stores a callback in finishBossStandAction. The node starts no action
 * itself and finishes only when the boss invokes that stored delegate.
 */
using UnityEngine;
using System.Collections.Generic;

[Category("Zombie/Doctor")]
public class DoctorStandNode : LogicNode
{
    public float startCallInterval = 0.0f;
    public float callInterval = 0.0f;

    public float startTelecontrolInterval = 0.0f;
    public float telecontrolInterval = 0.0f;

    public float startLaughInterval = 0.0f;
    public float laughInterval = 0.0f;

    public float callDuration = 0;
    public float telecontrolDuration = 0;
    public float laughDuration = 0;

    public float HpCutPercent = 0.0f;

    /// <summary>
    /// 召唤的Waves
    /// </summary>
    public List<StgZombieWave> waves = new List<StgZombieWave>();

    private ZombieDoctorBoss doctorBoss;

    public override void OnUpdateStart()
    {
        if (LogicRoot.bossInstance != null && LogicRoot.bossInstance is ZombieDoctorBoss)
        {
            doctorBoss = LogicRoot.bossInstance as ZombieDoctorBoss;
        }
        doctorBoss.BossStopInit(this);
        doctorBoss.finishBossStandAction = delegate()
        {
            DoFinish();
        };
    }

    public override void OnUpdate(float ftime, float fdeltaTime)
	{
	}
}
