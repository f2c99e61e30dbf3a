/*
 * Runs the butcher boss's snarl phase. It binds the current ZombieBossButcher and gives it this
 * node's snarl timing, damage, break settings and wave list through BossSnarlInit. The node
 * finishes when the Snarl callback fires. ForceStop stops the boss only while the node is active.
 */
using UnityEngine;
using System.Collections.Generic;

[Category("Zombie/Butcher")]
public class ButcherSnarlNode : LogicNode
{
    public float duration = 5.0f;
    public float dmgPerSecond = 10.0f;

    public float startSnarlInterval = 2f;
    public float snarlInterval = 5.0f;

    public int snarlCount = 1;

    public bool isSnarlBreakHpPercent = true;
    public float snarlBreakHpPercent = 0.1f;
    public float snarlBreakHpAmount = 500f;

    /// <summary>
    /// Starts as an empty list rather than null, so a node with no waves configured has a count of
    /// zero.
    /// </summary>
    public List<StgZombieWave> waves = new List<StgZombieWave>();

    private ZombieBossButcher butcher;

    public override void OnUpdateStart()
    {
        if (LogicRoot.bossInstance != null && LogicRoot.bossInstance is ZombieBossButcher)
        {
            butcher = LogicRoot.bossInstance as ZombieBossButcher;
        }
        butcher.BossSnarlInit(this);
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
