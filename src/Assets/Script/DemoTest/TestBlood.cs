/*
 * Plays a blood sprite animation as a UI element that tracks this object's on-screen position.
 * Awake instantiates the effect, and Start and each Update set the frame sprite and re-place it
 * under the game menu. Frames advance by unscaled time multiplied by the slow-time scale. After
 * max frames, both the effect and this object are destroyed.
 */
using UnityEngine;
using System;

public class TestBlood : IgnoreTimeScale
{
    /// <summary>
    /// Sine of 22.5 degrees, half of a 45-degree field of view, so a camera at that view angle adds
    /// no scale.
    /// </summary>
    const float sinFovDefault = 0.38268f;
    private Transform bloodTrans;
    private UISprite bloodSprite;
    private UIRoot mRoot;

    public Action bloodEndDelegate;

    private string prefix = "blood1_";
    private int max = 15;
    private float interval = 0.025f;
    private int current;
    private float timer;

    void Awake()
    {
        CreateBlood();
    }

    // 创建血液动画
    void CreateBlood()
    {
        bloodTrans = Instantiate(PrefabResources.Get("Effect/bloodtest")) as Transform;
        bloodSprite = bloodTrans.GetComponentInChildren<UISprite>();
    }

    void Start()
    {
        SetSprite();
        SetPos();
    }

    void Update()
    {
        timer += UpdateRealTimeDelta() * CommonTools.SlowTimeScale;
        // Loops so that a long frame can skip several sprite frames, and the leftover time carries
        // over.
        while (timer >= interval)
        {
            timer -= interval;
            current++;
        }

        if (current >= max)
        {
            Destroy(bloodTrans.gameObject);
            Destroy(this.gameObject);
        }
        else
        {
            current = Mathf.Min(current, max - 1);
            SetSprite();
            SetPos();
        }
    }

    // 设置sprite
    void SetSprite()
    {
        bloodSprite.spriteName = prefix + current;
        bloodSprite.MakePixelPerfect();
    }

    //设置位置
    void SetPos()
    {
        bloodTrans.parent = GameMenu.INSTANCE.transform;
        mRoot = GameMenu.INSTANCE.GetComponent<UIRoot>();

        Camera camera = GameCameraController.INSTANCE.sceneCamera;
        Vector3 pos = camera.WorldToViewportPoint(transform.position);
        // Moves the origin to the screen centre, e.g. viewport (0.75, 0.5) becomes (0.25, 0).
        Vector3 p = pos - new Vector3(0.5f, 0.5f, 0);
        p.z = 0;

        // 全局缩放
        float uRoot = (float)mRoot.activeHeight / Screen.height;
        float width = Screen.width * uRoot;
        float height = Screen.height * uRoot;

        p.x *= width;
        p.y *= height;
        p.z = 600;

        bloodTrans.localPosition = p;

        // 按距离缩放
        float mTriangularity = Mathf.Abs(20 / pos.z) * sinFovDefault / Mathf.Sin(Mathf.PI / 180 * camera.fieldOfView / 2);
        bloodTrans.localScale = new Vector3(mTriangularity, mTriangularity, 1);
    }

    // 随机旋转
    void SetRot()
    {
        bloodTrans.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0f, 360f));
    }
}
