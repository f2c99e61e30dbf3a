/*
 * A thrown object that flies on a parabola to a fixed point or to a moving transform, then
 * destroys itself on arrival or when exploded in the air. Throw and ThrowTrace set up the flight
 * and detach and activate the object. Update then moves it every frame until the flight time is
 * reached and calls BoomOnTarget.
 */
using UnityEngine;

/// <summary>
/// 投掷物刚体，角色触发。抛物线，timer/speed 必须大于 0s，timer，speed 自行计算
/// </summary>
public class GameItemZombieThrow : GameItemInteractive{

    protected GameObject target;
    protected float funA,funB;
    protected float timer;
    protected Transform targetTrans;
    protected bool isTrace;
    protected bool isThrown;//是否实际抛出，true抛物线过程
    protected bool _isExploded;

    #region const
    /// <summary>
    /// 生命值，被射击一定次数消失
    /// </summary>
    public float hp = 1;
    /// <summary>
    /// 人物范围伤害
    /// </summary>
    public float dmgToHero = 1;
    public float rangeToHero = 5;
    /// <summary>
    /// 僵尸范围伤害
    /// </summary>
    public float dmgToZombie = 2;
    public float rangeToZombie = 10;
    #endregion

    protected Vector3 startPos = Vector3.zero;
    protected Vector3 targetPos = Vector3.zero;
    protected float time = 1;
    protected Vector3 offset = Vector3.zero;

    public bool isExploded
    {
        get { return _isExploded; }
        set { _isExploded = value; }
    }

    /// <param name="target">僵尸</param>
    /// <param name="speed">速度必须大于 0（log: must great 0f）</param>
    public virtual void Throw(GameObject target, Vector3 startPos, Vector3 targetPos, float funA, float speed)
    {
        isTrace = false;
        this.target = target;
        this.startPos = startPos;
        this.targetPos = targetPos;
        this.funA = funA;
        // funB makes the height curve end exactly at the target: at t = 1 the height offset is
        // funA·(1 + funB), which equals targetPos.y − startPos.y. funA must not be zero because it
        // is a divisor here.
        this.funB = (targetPos.y - startPos.y) / funA - 1;
        // Flight time is straight-line distance divided by speed, so 20 units at speed 10 take 2
        // seconds.
        this.time = (targetPos - startPos).magnitude / speed;
        this.isThrown = true;
        this.timer = 0;
        transform.parent = null;
        gameObject.SetActive(true);
    }
    public virtual void ThrowTrace(GameObject target, Vector3 startPos, Transform targetTrans, Vector3 offset, float funA, float speed)
    {
        isTrace = true;
        this.target = target;
        this.startPos = startPos;
        this.targetTrans = targetTrans;
        this.funA = funA;
        this.offset = offset;
        this.targetPos = targetTrans.position;
        // This works like Throw, but the end height includes offset.y. targetPos records where the
        // target stood at the moment of the throw.
        this.funB = (targetPos.y + offset.y - startPos.y) / funA - 1;
        this.time = (targetPos + offset - startPos).magnitude / speed;
        this.isThrown = true;
        this.timer = 0;
        transform.parent = null;
        gameObject.SetActive(true);
    }

    public virtual void Update()
    {
        if (!isExploded && isThrown)
        {
            timer += Time.deltaTime;
            // Clamped so the last frame lands exactly at t = 1. Example: with start y 0, target y
            // 2 and funA −4, funB is −1.5 and the height is −4t(t − 1.5). That gives 2 at t = 0.5,
            // a peak of 2.25 at t = 0.75, and 2 again at t = 1.
            float t = Mathf.Clamp01(timer / time);
            if (!isTrace)
            {
                Vector3 pos = Vector3.Lerp(startPos, targetPos, t);
                pos.y = startPos.y + funA * t * (t + funB);
                transform.position = pos;
            }
            else
            {
                Vector3 pos = Vector3.Lerp(startPos, targetTrans.position + offset, t);
                // The horizontal end point follows the target. The added lerp contributes how far
                // the target has risen or dropped since the throw, so at t = 1 the height equals
                // its current y plus offset.y.
                pos.y = startPos.y + funA * t * (t + funB) + Mathf.Lerp(0.0f, targetTrans.position.y - targetPos.y, t);
                transform.position = pos;
            }
            if (timer >= time)
            {
                BoomOnTarget();
            }
        }
    }

    public virtual void BoomOnTarget()
    {
        isExploded = true;
        Destroy(gameObject);
    }

    public virtual void BoomOnAir()
    {
        isExploded = true;
        Destroy(gameObject);
    }

    public override void Hit(float dmg, float force, Vector3 forceDir, Vector3 postion, bool isHitByBullet)
    {
    }
}
