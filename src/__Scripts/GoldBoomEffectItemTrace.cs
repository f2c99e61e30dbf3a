/*
 * Flies one sprite in two phases: for a random 0.8 to 1 second it arcs under gravity, then it
 * accelerates toward the SetTarget position and removes itself on arrival, with a three-second cap
 * either way. Spin and frame stepping run throughout.
 */
using UnityEngine;

/// <summary>
/// 掉落的金币飞回msg条中：分2步，首先降落，然后飞向目标点
/// </summary>
public class GoldBoomEffectItemTrace : MonoBehaviour {
    //特效播放频率
    private const float interval = 0.04f;

    //精灵
    public UISprite sprite;

    //X方向速度
    private float xSpeed;
    //Y方向速度
    private float ySpeed;
    //旋转速度
    private float rZSpeed;
    //播放速度
    private float fSpeed;

    //当前播放时间
    private float current;
    //倒计时
    private float timer;
    //倒计时器
    private float timer2;

    //掉落加速度
    private float fallAcc = 5f;
    //降落时间
    private float timer2Last = 0.5f;
    /// <summary>
    /// Pull toward the target in the second phase, added to the velocity each second along the unit
    /// direction.
    /// </summary>
    private float acc = 10000f;

    //帧个数
    public int total = 12;
    //前缀
    public string prefix = string.Empty;

    //目标位置
    private Vector3 targetPos = Vector3.zero;

    //设置目标
    public void SetTarget(Vector3 pos)
    {
        // Expected in the parent's local space, the same space as localPosition.
        targetPos = pos;
    }
    //初始化
    void Start()
    {
        current = Random.Range(0, total + 1);
        SetFrame();
        fSpeed = Random.Range(0.8f, 2f);
        xSpeed = Random.Range(-800f, 800f);
        ySpeed = Random.Range(1000f, 2000f);
        rZSpeed = Random.Range(100f, 150f);
        fallAcc = Random.Range(2000f, 2550f);
        timer2Last = Random.Range(0.8f, 1f);

        transform.localEulerAngles = new Vector3(Random.Range(-10f, 10f), Random.Range(-10f, 10f),
            Random.Range(-45f, 45f));

        float s = Random.Range(0.5f, 1f);
        transform.localScale = new Vector3(s, s, s);

        Destroy(this.gameObject, 3f);
    }
    //拼接字符
    void SetFrame()
    {
        if (current > total)
        {
            current = 0;
        }
        sprite.spriteName = prefix + (int)current;
        sprite.MakePixelPerfect();
    }
    void Update()
    {
        float deltaTime = Time.unscaledDeltaTime;
        transform.Rotate(0, 0, rZSpeed * deltaTime);

        timer += deltaTime;
        if (timer >= interval)
        {
            timer = 0f;
            current += fSpeed;
            SetFrame();
        }
        timer2 += deltaTime;
        if (timer2 > timer2Last)
        {
            // The direction is taken before moving so it can be compared with the remaining offset
            // after the move.
            Vector3 temp = (targetPos - transform.localPosition).normalized;
            // The old velocity is kept and bent toward the target, so the item curves in.
            xSpeed += temp.x * deltaTime * acc;
            ySpeed += temp.y * deltaTime * acc;
            transform.localPosition += new Vector3(xSpeed, ySpeed, 0) * deltaTime;
            Vector3 tmp2 = targetPos - transform.localPosition;
            // A zero or negative product on either axis means that axis reached or passed the
            // target, e.g. direction x 0.6 with remaining x -10 gives -6; an axis whose direction
            // is exactly 0 counts at once.
            if (temp.x * tmp2.x <= 0 || temp.y * tmp2.y <= 0)
            {
                Destroy(this.gameObject, 0.025f);
            }
        }
        else if (timer2 <= timer2Last)
        {
            transform.localPosition += new Vector3(xSpeed, ySpeed, 0) * deltaTime;
            ySpeed -= fallAcc * deltaTime;
        }
    }
}
