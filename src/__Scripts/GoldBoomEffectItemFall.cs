/*
 * Drops one sprite downward, bouncing it off a ground height with lost speed and fresh random
 * drift and spin, while stepping its frame name until it destroys itself after three seconds.
 */
using UnityEngine;

/// <summary>
/// 掉落的金币
/// </summary>
public class GoldBoomEffectItemFall : MonoBehaviour {
    private const float interval = 0.04f;

    public UISprite sprite;

    private float xSpeed;
    private float ySpeed;
    private float rZSpeed;
    private float fSpeed;

    private float current;
    private float timer;

    /// <summary>
    /// Floor height compared with the local y; public, default 0.
    /// </summary>
    public float ground;
    private float fallAcc = 5f;
    /// <summary>
    /// Fraction of the downward speed kept on each bounce.
    /// </summary>
    public float bounce = 0.5f;

    public int total = 12;
    public string prefix = string.Empty;

    void Start()
    {
        current = Random.Range(0, total + 1);
        SetFrame();
        fSpeed = Random.Range(0.8f, 2f);
        xSpeed = Random.Range(-100f, 100f);
        // Both bounds are negative, so the item starts moving down.
        ySpeed = Random.Range(-800, -2500);
        rZSpeed = Random.Range(100f, 150f);
        fallAcc = Random.Range(2000f, 2550f);
        transform.localEulerAngles = new Vector3(Random.Range(-10f, 10f), Random.Range(-10f, 10f),
            Random.Range(-45f, 45f));

        float s = Random.Range(0.5f, 1f);
        transform.localScale = new Vector3(s, s, s);

        Destroy(this.gameObject, 3f);
    }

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
        transform.localPosition += new Vector3(xSpeed, ySpeed, 0) * deltaTime;
        // Gravity is applied before the ground test, so the bounce reflects the already updated
        // speed.
        ySpeed -= fallAcc * deltaTime;
        Vector3 pos = transform.localPosition;
        if (pos.y <= ground)
        {
            // Reversed and scaled: ySpeed -2000 with bounce 0.5 leaves at +1000, so each bounce is
            // lower than the last.
            ySpeed = bounce * -ySpeed;
            // Lifting to ground + 1 keeps the next frame from counting another hit before the item
            // rises.
            pos.y = ground + 1;
            transform.localPosition = pos;

            fSpeed = Random.Range(0.8f, 2f);
            xSpeed = Random.Range(-100f, 100f);
            rZSpeed = Random.Range(100f, 150f);
        }

        transform.Rotate(0, 0, rZSpeed * deltaTime);
        timer += deltaTime;
        if (timer >= interval)
        {
            timer = 0f;
            current += fSpeed;
            SetFrame();
        }
    }
}
