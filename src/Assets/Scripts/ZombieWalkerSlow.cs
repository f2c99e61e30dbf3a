using UnityEngine;

// 慢速行走的普通僵尸，胖子和护士由此派生
public class ZombieWalkerSlow : ZombieAbs
{
    private void Start()
    {
        SetProp();
    }

    public virtual void SetProp()
    {
        isMirror = Random.Range(0f, 1f) > 0.5f;
        anim.runtimeAnimatorController = LocomotionResources.Get("CommonWalk1" + (isMirror ? "Mirror" : string.Empty));
        state = STATE_IDLE;
        desireSpeed = Random.Range(1f, 2f);
        anim.SetFloat("MoveType", Random.Range(0f, 1f));
        acc = Random.Range(2f, 3f);
        anim.speed = Random.Range(0.9f, 1.1f);
    }

    public override void Update()
    {
        base.Update();
        if (hp <= 0)
        {
            return;
        }
        switch (state)
        {
            case STATE_IDLE:
                ProcessIdle();
                break;
            case STATE_MOVE:
                ProcessMove();
                break;
            case STATE_ATTACK:
                ProcessAttack();
                break;
            case STATE_ATTACKED:
                ProcessAttacked();
                break;
        }
    }
}
