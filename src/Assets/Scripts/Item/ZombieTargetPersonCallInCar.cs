/*
 * A zombie target in a car that calls out with speech bubbles, reacts to hits, enters a hurt state
 * at half health and fails the mission when health is gone. Show reads max health, and Start
 * registers the target. Update runs the call timer for the current state and detects death, Hit
 * applies damage and effects, and LateUpdate keeps the health marker facing the camera with a
 * percentage readout.
 */
using UnityEngine;

/// <summary>
/// 叫嚷对象，它会自己叫嚷，被射击一定次数后叫嚷/增加内容
/// </summary>
public class ZombieTargetPersonCallInCar : ZombieTarget
{
    public const int STATE_1 = 0;
    public const int STATE_2 = 1;

    public Transform hpMarkTrans;
    public UILabel hpMarkLabel;
    public UISprite hpMarkFillSprite;
    public Transform talkViewTrans;
    public Transform talkViewSample;
    public Animation doorAnim;
    public GameObject door1Obj;
    public GameObject door2Obj;
    public ParticleSystem partSys;
    public GameCommonShakeRot shakeRot;
    public Animator anim;

    private bool isDead;
    private bool isHurt;
    private float hp = 200;
    private float maxHp = 200;
    private float hurtHp = 100;
    private float timer;
    [HideInInspector]
    public int state;
    private float state1CallInterval = 10;
    private float state2CallInterval = 8;

    public override void Show()
    {
        if (endDelegate != null)
        {
            endDelegate();
        }
        string[] preds = behaviour.Split(',');
        try
        {
            // Half of the parsed health becomes the hurt threshold, so "300" gives 300 hp with the
            // hurt switch at 150. If parsing fails, the defaults of 200, 200 and 100 stay.
            maxHp = float.Parse(preds[0]);
            hp = maxHp;
            hurtHp = maxHp / 2;
        }
        catch (System.Exception e)
        {
            
        }
    }

    public override string GetInfo()
    {
        return "血量 （默认：血量200）";
    }

    void Start()
    {
        SetProp();
    }

    protected virtual void SetProp()
    {
        ZombieTarget.targets.Add(this);
        state = 0;
    }

    protected virtual void Update()
    {
        if (isDead)
        {
            return;
        }
        // While HeroController.isLoaded is true, the target neither calls out nor checks for
        // death.
        if (HeroController.INSTANCE.isLoaded)
        {
            return;
        }
        // Death is detected here rather than in Hit. isDead makes the die animation and the
        // mission failure run only once.
        if (hp <= 0)
        {
            PlayDieAnim();
            isDead = true;
            return;
        }
        switch (state)
        {
            case 0:
                ProcessState1();
                break;
            case 1:
                ProcessState2();
                break;
        }
    }

    protected virtual void ProcessState1()
    {
        timer += Time.deltaTime;
        if (timer >= state1CallInterval)
        {
            anim.CrossFade("CALL", 0.15f);
            timer = 0;
            // After the first 10-second wait, later calls come every 5 to 11 seconds, picked at
            // random each time.
            state1CallInterval = Random.Range(5f, 11f);
            // Each call clones the sample bubble under the same parent with the same placement. It
            // then shows one of two fixed texts with even odds.
            Transform talkViewTemp = Instantiate(talkViewSample) as Transform;
            talkViewTemp.parent = talkViewSample.parent;
            talkViewTemp.localPosition = talkViewSample.localPosition;
            talkViewTemp.rotation = talkViewSample.rotation;
            talkViewTemp.localScale = talkViewSample.localScale;
            talkViewTemp.gameObject.SetActive(true);
            UILabel titleLbl = talkViewTemp.GetComponentInChildren<UILabel>();
            titleLbl.text = Random.Range(0f, 1f) > 0.5f ? "لطفا کمکم کن !" : "زامبی ها بکش";
        }
    }

    protected virtual void ProcessState2()
    {
        timer += Time.deltaTime;
        if (timer >= state2CallInterval)
        {
            anim.CrossFade("CALL", 0.15f);
            timer = 0;
            // The hurt state calls more often, every 4 to 9 seconds. Its first call comes after 8
            // seconds plus the 3 seconds from the negative timer set in Hit.
            state2CallInterval = Random.Range(4f, 9f);
            Transform talkViewTemp = Instantiate(talkViewSample) as Transform;
            talkViewTemp.parent = talkViewSample.parent;
            talkViewTemp.localPosition = talkViewSample.localPosition;
            talkViewTemp.rotation = talkViewSample.rotation;
            talkViewTemp.localScale = talkViewSample.localScale;
            talkViewTemp.gameObject.SetActive(true);
            UILabel titleLbl = talkViewTemp.GetComponentInChildren<UILabel>();
            titleLbl.text = Random.Range(0f, 1f) > 0.5f ? "لطفا کمکم کن !" : "زامبی ها بکش";
        }
    }

    public override void Hit(float dmg)
    {
        // Health drops before the checks below, so hits still lower it after death or while
        // loaded.
        hp -= dmg;
        if (isDead)
        {
            return;
        }
        if (HeroController.INSTANCE.isLoaded)
        {
            return;
        }
        // Runs once, on the first hit that brings hp to hurtHp or below. It swaps the door
        // objects, bursts particles, shakes the car and enters the hurt state. The timer is set to
        // −3 to delay the first call in that state.
        if (!isHurt && hp <= hurtHp)
        {
            door1Obj.SetActive(false);
            door2Obj.SetActive(true);
            partSys.Emit(50);
            isHurt = true;
            shakeRot.AddForce(new Vector3(-2, 0, -15));
            state = 1;
            timer = -3;
            Transform talkViewTemp = Instantiate(talkViewSample) as Transform;
            talkViewTemp.parent = talkViewSample.parent;
            talkViewTemp.localPosition = talkViewSample.localPosition;
            talkViewTemp.rotation = talkViewSample.rotation;
            talkViewTemp.localScale = talkViewSample.localScale;
            talkViewTemp.gameObject.SetActive(true);
            UILabel titleLbl = talkViewTemp.GetComponentInChildren<UILabel>();
            titleLbl.text = "گه";
        }
        else if (state == 0)
        {
            // On other hits, about one in four in the calling state gives a small particle burst
            // and shake. In the hurt state the chance is about 45%.
            if (Random.Range(0f, 1f) > 0.75f)
            {
                partSys.Emit(10);
                shakeRot.AddForce(new Vector3(-0.5f, 0, -2));
            }
        }
        else if (state == 1)
        {
            if (Random.Range(0f, 1f) > 0.55f)
            {
                partSys.Emit(20);
                shakeRot.AddForce(new Vector3(-0.75f, 0, -3.5f));
            }
        }
        TweenScale ts = hpMarkLabel.GetComponent<TweenScale>();
        if (ts != null)
        {
            ts.isPingPongLoop = false;
            ts.ResetFactor();
            ts.ResetStart();
            ts.Play(true);
        }
    }

    protected virtual void PlayDieAnim()
    {
        if (doorAnim != null)
        {
            doorAnim.enabled = true;
            doorAnim.Play();
        }
        partSys.Emit(50);
        shakeRot.AddForce(new Vector3(-2, 0, -30));
        anim.CrossFade("SCARE", 0.05f);
        HeroController.INSTANCE.MissionFailed();
    }

    void LateUpdate()
    {
        if (hpMarkTrans != null)
        {
            // The marker's up is reset to world up, then it looks at the camera position moved to
            // its own height, so it turns only around the vertical axis.
            hpMarkTrans.up = Vector3.up;
            Vector3 camPos = GameCameraController.INSTANCE.mainCameraTrans.position;
            float fov = GameCameraController.INSTANCE.sceneCamera.fieldOfView;
            float posMag = Vector3.Distance(camPos, hpMarkTrans.position);
            camPos.y = hpMarkTrans.position.y;
            hpMarkTrans.LookAt(camPos);
            // Scale grows with distance and shrinks at narrow fields of view. At 20 units and fov
            // 60, 0.00065 × 20 = 0.013; the 0.9 power gives about 0.020, and the 1.2 factor gives
            // 0.024. At fov 40, 2·sin(20°) ≈ 0.684 raised to 0.85 multiplies the value by about
            // 0.72 first.
            float scale = 0.00065f * posMag;
            if (fov < 58)
            {
                scale *= Mathf.Pow(Mathf.Sin(Mathf.Deg2Rad * fov * 0.5f) * 2, 0.85f);
            }
            scale = Mathf.Pow(scale, 0.9f);
            hpMarkTrans.localScale = new Vector3(scale, scale, scale) * 1.2f;
            //talkview
            talkViewTrans.up = Vector3.up;
            // The speech view is turned the same way and uses the same scale without the 1.2
            // factor. It is only updated when hpMarkTrans is set.
            camPos.y = talkViewTrans.position.y;
            talkViewTrans.LookAt(camPos);
            talkViewTrans.localScale = new Vector3(scale, scale, scale);
        }
        if (hpMarkLabel != null)
        {
            float hp1 = hp / maxHp;
            if (hp1 < 0)
            {
                hp1 = 0;
            }
            // The percentage is rounded up, so any positive health shows at least 1%. For example,
            // hp 0.5 of 200 shows 1%, and 101 of 200 shows 51%.
            hpMarkLabel.text = Mathf.CeilToInt(hp1 * 100) + "%";
            hpMarkFillSprite.fillAmount = hp1;
        }
    }
}
