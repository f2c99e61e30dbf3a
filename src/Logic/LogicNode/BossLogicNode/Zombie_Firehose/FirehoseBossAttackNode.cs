/*
 * Sends the firehose boss after the hero. MoveToHeroInit receives this node's speed and attack
 * settings. MoveToHero then gets DoFinish plus two lambdas: one reports whether the boss is more
 * than 4 units from its moveTarget, the other returns the hero's current position.
 */
using UnityEngine;
[Category("Zombie/Firehose")]
public class FirehoseBossAttackNode : LogicNode
{
    public ZombieFirehoseBoss boss;

    public float MoveSpeed = 11.0f;
    public float startAttackInterval = 1.0f;
    public float attackInterval = 4.0f;
    public float dmg = 10.0f;
    public int attackCount = 1;

    public override void OnUpdateStart()
    {
        boss = LogicRoot.bossInstance as ZombieFirehoseBoss;
        boss.MoveToHeroInit(this);
        boss.MoveToHero(DoFinish
            , () =>
            {
                return Vector3.Distance(boss.moveTarget, boss.transform.position) > 4;
            }
            ,()=>
            {
                return HeroController.INSTANCE.transform.position;
            });
    }

    public override void OnUpdate(float ftime, float fdeltaTime)
    {
        
    }
}
