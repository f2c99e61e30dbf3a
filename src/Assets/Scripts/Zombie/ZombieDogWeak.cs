using UnityEngine;

// 僵尸狗：血少、跑得快，低身位扑咬
public class ZombieDogWeak : ZombieAbs
{
    private void Start()
    {
        state = STATE_IDLE;
        desireSpeed = Random.Range(5f, 7f);
        acc = Random.Range(4f, 6f);
        attackDistance = 2f;
        slowdownDistance = 2.5f;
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

    public override void PlayDieAnim()
    {
        anim.CrossFade("DIE", 0.15f);
        ZombieAudioManager.Play("Zombie/die" + TypeSuffix(typeName), ZombieAudioType.HIT);
    }
}
