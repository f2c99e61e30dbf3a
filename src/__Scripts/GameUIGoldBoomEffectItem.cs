/*
 * Flies one sprite: Start picks a random frame, launch velocity, spin, fall rate and size and
 * starts the fade tween; Update moves it, pulls it down and steps its frame; HideEnd only
 * deactivates it.
 */
using UnityEngine;

/// <summary>
/// UI界面中的掉落特效
/// </summary>
public class GameUIGoldBoomEffectItem : MonoBehaviour
{
    //特效播放间隔
    private const float interval = 0.04f;
    //拼接字符
    private const string prefix = "";

    //渐变
    public TweenUIAlpha alphaTweener;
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
    //倒计时器
    private float timer;

    //降落的速度,总数
    private float fallAcc = 5f;
    private int total = 12;

    //初始化：0-12帧之间
    private void Start()
    {
        // The integer overload excludes the upper bound, so with total 12 the start frame is 0 to
        // 11.
        current = Random.Range(0, total);
        SetFrame();
        fSpeed = Random.Range(0.8f, 2f);
        xSpeed = Random.Range(-800f, 800f);
        ySpeed = Random.Range(800f, 1500f);
        rZSpeed = Random.Range(100f, 150f);
        fallAcc = Random.Range(4000f, 5500f);
        transform.localEulerAngles = new Vector3(Random.Range(-10f, 10f), Random.Range(-10f, 10f),
            Random.Range(-45f, 45f));

        float s = Random.Range(0.5f, 1f);
        transform.localScale = new Vector3(s, s, s);
        alphaTweener.Play(true);
    }
    //拼接字符
    void SetFrame()
    {
        // A step past the end restarts at 0 rather than carrying the rest, e.g. 11.5 + 1.2 = 12.7
        // shows frame 0, not 0.7.
        if (current >= total)
        {
            current = 0;
        }
        sprite.spriteName = prefix + (int)current;
        sprite.MakePixelPerfect();
    }
    //位置移动
    void Update()
    {
        // Unscaled time keeps the motion running when Time.timeScale is 0 or changed.
        float delta = Time.unscaledDeltaTime;
        transform.localPosition += new Vector3(xSpeed, ySpeed, 0) * delta;
        // ySpeed falls by fallAcc each second, e.g. 1000 with fallAcc 5000 peaks after 0.2 s and
        // then drops.
        ySpeed -= fallAcc * delta;
        transform.Rotate(0, 0, rZSpeed * delta);

        timer += delta;
        if (timer >= interval)
        {
            timer = 0f;
            current += fSpeed;
            SetFrame();
        }
    }

    //隐藏
    public void HideEnd()
    {
        gameObject.SetActive(false);
    }
}
