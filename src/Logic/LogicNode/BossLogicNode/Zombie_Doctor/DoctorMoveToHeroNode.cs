/*
 * Sends the doctor boss toward the hero. It casts the current boss with as and hands this node's
 * interval, dmg and attackCount settings to MoveToHeroInit, then passes DoFinish as the completion
 * callback.
 */
using UnityEngine;
[Category("Zombie/Doctor")]
public class DoctorMoveToHeroNode : LogicNode
{
    public ZombieDoctorBoss boss;

    public float startAttackInterval = 1.0f;
    public float attackInterval = 4.0f;
    public float dmg = 10.0f;
    public int attackCount = 8;

    public override void OnUpdateStart()
    {
        boss = LogicRoot.bossInstance as ZombieDoctorBoss;
        boss.MoveToHeroInit(this);
        boss.MoveToHero(DoFinish);
    }

    public override void OnUpdate(float ftime, float fdeltaTime)
    {
        
    }
}
