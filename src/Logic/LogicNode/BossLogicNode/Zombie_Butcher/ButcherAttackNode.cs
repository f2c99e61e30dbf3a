/*
 * Runs one attack phase of the butcher boss as a logic node. On start it takes the current boss
 * from LogicRoot and passes this node to BossAttackInit, so the boss gets the public tuning fields
 * below. It then starts MoveToAttack, and the node finishes when the boss calls back or when
 * Finish is called. ForceStop halts the boss only while the node is active.
 */
using UnityEngine;

[Category("Zombie/Butcher")]
public class ButcherAttackNode : LogicNode
{
    public bool isRunAway = false;
    /// <summary>
    /// 移动满的速度
    /// </summary>
    public float desiredSpeed = 3.0f;

    /// <summary>
    /// 第一次攻击间隔
    /// </summary>
    public float startAttackInterval = 1.0f;
    /// <summary>
    /// 攻击间隔
    /// </summary>
    public float attackInterval = 4.0f;

    /// <summary>
    /// 旋转攻击持续时间
    /// </summary>
    public float attackDuration = 2.0f;

    /// <summary>
    /// 血球攻击次数
    /// </summary>
    public int attackCount = 10;

    /// <summary>
    /// 血球Hp
    /// </summary>
    public float ballHp = 100.0f;

    /// <summary>
    /// 屠夫碰撞伤害
    /// </summary>
    public float damage = 10.0f;

    private ZombieBossButcher butcher;

    public override void OnUpdateStart()
    {
        // The boss is stored only when it is a ZombieBossButcher; otherwise the field keeps
        // whatever it held before.
        if (LogicRoot.bossInstance != null && LogicRoot.bossInstance is ZombieBossButcher)
        {
            butcher = LogicRoot.bossInstance as ZombieBossButcher;
        }
        butcher.BossAttackInit(this);
        butcher.MoveToAttack(delegate()
        {
            DoFinish();
        });
    }

    public override void ForceStop()
    {
        // The isActive check leaves the boss alone when an idle node is stopped; base.ForceStop
        // runs either way.
        if(isActive)
        {
            butcher.ForceStop();
        }
        base.ForceStop();
    }

	public override void OnUpdate(float ftime, float fdeltaTime)
	{
		
	}

    public void Finish()
    {
        DoFinish();
    }
}
