/*
 * Scope overlay that kicks its image scale up a little on each shot and eases it back to 1. Once
 * the panel's alpha tween passes 0.1, it pushes the AimHigh screen effect. Disabling the object
 * pops that effect again.
 */
using UnityEngine;
using C_SCREEN_EFFECT;

public class GameScopeImage : GameScopeAbs
{
	public TweenUIPanel panelTweener;
	public Transform offsetTrans;
	/// <summary>
	/// Pairs each push with exactly one pop, so the effect stack is not left unbalanced.
	/// </summary>
	protected bool isScopeEffectOn = false;

	private float scale = 1f;

	public float radius = 8.75f;

	private float speed = 1f;

	private float scaleUp = 0.02f;

	/// <summary>
	/// Hide deactivates the object, so this is where the pushed effect is removed.
	/// </summary>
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
		// Shrinks by a fraction of the current scale each frame. For example, 1.02 with dt 0.02
		// loses about 0.02, and the floor keeps the scale at 1 or above.
		this.scale -= num * this.speed * this.scale;
		this.scale = Mathf.Max(this.scale, 1f);
		if (this.panelTweener.alpha > 0.1f && !this.isScopeEffectOn)
		{
			this.isScopeEffectOn = true;
			ScreenEffect.INSTANCE.PushEffect(CEffect.AimHigh, 0.1f, 1f, new CScreenValue[]
			{
				new CScreenFloat("_Amp", 0.2f),
				new CScreenFloat("_Radius", this.radius)
			});
		}
	}

	private void SetScale()
	{
		this.offsetTrans.localScale = new Vector3(this.scale, this.scale, this.scale);
	}

	public override void Show()
	{
		this.panelTweener.ResetFactor();
		this.panelTweener.ResetStart();
		this.panelTweener.Play(true);
		this.scale = 1f;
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
	}
}
