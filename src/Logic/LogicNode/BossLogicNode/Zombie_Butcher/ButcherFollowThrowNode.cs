/*
 * Drives the butcher boss's follow-and-throw phase. On start it binds the current
 * ZombieBossButcher and hands it this node's movement, timing, throw-distance and HP fields
 * through BossFollowThrowInit. It then starts FollowToThrow with false as the second argument, and
 * the node finishes when the boss invokes the callback. ForceStop stops the boss only while the
 * node is active, then runs the base stop.
 */
using UnityEngine;

[Category("Zombie/Butcher")]
public class ButcherFollowThrowNode : LogicNode
{
    /// <summary>
    /// 是否跑动
    /// </summary>
    public bool isRunAway = false;
    public bool isBossHpCutPercent = false;

    /// <summary>
    /// 移动满的速度
    /// </summary>
    public float desiredSpeed = 6.0f;
    /// <summary>
    /// 第一次投掷间隔
    /// </summary>
    public float startAttackInterval = 1.0f;
    /// <summary>
    /// 投掷间隔
    /// </summary>
    public float attackInterval = 4.0f;

    /// <summary>
    /// 一次投掷
    /// </summary>
    public int attackCount = 100;

    public float minThrowDist = 50f;
    public float maxThrowDist = 100f;

    /// <summary>
    /// 掉血
    /// </summary>
    public float bossHpPercent = 0.01f;
    public float bossHpAmount = 20.0f;

    private ZombieBossButcher butcher;

    public override void OnUpdateStart()
    {
        if (LogicRoot.bossInstance != null && LogicRoot.bossInstance is ZombieBossButcher)
        {
            butcher = LogicRoot.bossInstance as ZombieBossButcher;
        }
        butcher.BossFollowThrowInit(this);
        butcher.FollowToThrow(delegate()
        {
            DoFinish();
        }, false);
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
