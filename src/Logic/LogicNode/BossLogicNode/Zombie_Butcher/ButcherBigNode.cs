/*
 * Makes the butcher boss grow as a one-shot node. It passes this node, with its scale factor, to
 * BossBigInit, starts the Big action and finishes when the boss invokes the callback.
 */
using UnityEngine;

[Category("Zombie/Butcher")]
public class ButcherBigNode : LogicNode
{
    /// <summary>
    /// 大倍率
    /// </summary>
    public float scale = 2.0f;

    private ZombieBossButcher butcher;

    public override void OnUpdateStart()
    {
        if (LogicRoot.bossInstance != null && LogicRoot.bossInstance is ZombieBossButcher)
        {
            butcher = LogicRoot.bossInstance as ZombieBossButcher;
        }
        butcher.BossBigInit(this);
        butcher.Big(delegate()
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
}
