/*
 * Scope overlay whose image scale and indicator arrows both kick out on each shot and ease back.
 * Once the panel's alpha tween passes 0.1 it pushes the AimHigh effect with radius 7.75, and
 * disabling the object pops it.
 */
using UnityEngine;
using C_SCREEN_EFFECT;

public class GameScopeNormal : GameScopeAbs
{
	public TweenUIPanel panelTweener;

	public Transform offsetTrans;

	public Transform[] arrowTrans;

	protected bool isScopeEffectOn = false;

	private float scale = 1f;

	/// <summary>
	/// Shared decay speed for both the image scale and the arrow spread.
	/// </summary>
	private float speed = 2f;

	private float scaleUp = 0.02f;

	private float arrowOffset = 10f;

	private float arrowScale = 1f;

	private float arrowScaleUp = 4f;

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
		if (this.isScopeEffectOn)
		{
			this.isScopeEffectOn = false;
			ScreenEffect.INSTANCE.PopEffect(CEffect.AimHigh, 0.1f, 1f);
		}
	}

	private void Update()
	{
		float num = base.UpdateRealTimeDelta();
		this.SetScale();
		this.scale -= num * this.speed * this.scale;
		this.scale = Mathf.Max(this.scale, 1f);
		// Arrow decay uses the square of the spread. For example, one shot sets it to 5, so the
		// arrows rise 40 units, and a frame of 0.016 seconds then removes 0.8.
		this.arrowScale -= num * this.speed * this.arrowScale * this.arrowScale;
		this.arrowScale = Mathf.Max(this.arrowScale, 1f);
		if (this.panelTweener.alpha > 0.1f && !this.isScopeEffectOn)
		{
			this.isScopeEffectOn = true;
			ScreenEffect.INSTANCE.PushEffect(CEffect.AimHigh, 0.1f, 1f, new CScreenValue[]
			{
				new CScreenFloat("_Amp", 0.2f),
				new CScreenFloat("_Radius", 7.75f)
			});
		}
	}

	private void SetScale()
	{
		this.offsetTrans.localScale = new Vector3(this.scale, this.scale, this.scale);
		for (int i = 0; i < this.arrowTrans.Length; i++)
		{
			// Arrows move up along y by (arrowScale - 1) * 10, so they rest at 0 when the spread
			// is 1.
			this.arrowTrans[i].localPosition = new Vector3(0f, (this.arrowScale - 1f) * this.arrowOffset, 0f);
		}
	}

	public override void Show()
	{
		this.panelTweener.ResetFactor();
		this.panelTweener.ResetStart();
		this.panelTweener.Play(true);
		this.scale = 1f;
		this.arrowScale = 1f;
		this.SetScale();
		base.gameObject.SetActive(true);
	}

	public override void Hide()
	{
		base.gameObject.SetActive(false);
	}

	public override void Shoot(float fireFoce)
	{
		this.scale += this.scaleUp;
		this.arrowScale += this.arrowScaleUp;
	}
}
