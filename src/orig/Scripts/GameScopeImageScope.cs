/*
 * Scope overlay shown by setting the panel's alpha rather than by tweening. Show pushes the
 * AimHigh effect at once and Hide pops it. Each shot enlarges the image, with the size capped at
 * maxScale, and the image then shrinks back to 1 at a fixed rate.
 */
using UnityEngine;
using C_SCREEN_EFFECT;

public class GameScopeImageScope : GameScopeAbs
{
	public UIPanel panel;
	public Transform offset;
	protected bool isScopeEffectOn = false;
	private float scale = 1f;
	public float maxScale = 1.1f;
	public float scaleUpPerShot = 0.25f;
	public float scaleDownPerSecond = 0.5f;

	private void Update()
	{
		float num = base.UpdateRealTimeDelta();
		this.SetScale();
		this.scale -= num * this.scaleDownPerSecond;
		this.scale = Mathf.Max(this.scale, 1f);
	}

	public override void Show()
	{
		this.panel.alpha = 1f;
		this.scale = 1f;
		this.SetScale();
		base.gameObject.SetActive(true);
		if (!this.isScopeEffectOn)
		{
			this.isScopeEffectOn = true;
			ScreenEffect.INSTANCE.PushEffect(CEffect.AimHigh, 0.1f, 1f, new CScreenValue[0]);
		}
	}

	/// <summary>
	/// Only the alpha is cleared. The object stays active, so Update keeps running while hidden.
	/// </summary>
	public override void Hide()
	{
		this.panel.alpha = 0f;
		if (this.isScopeEffectOn)
		{
			this.isScopeEffectOn = false;
			ScreenEffect.INSTANCE.PopEffect(CEffect.AimHigh, 0.1f, 1f);
		}
	}

	public override void Shoot(float fireForce)
	{
		this.scale += this.scaleUpPerShot;
	}

	private void SetScale()
	{
		// The cap is applied here rather than in Shoot. For example, a shot from 1 gives 1.25,
		// which is cut to 1.1, and it takes 0.2 seconds at 0.5 per second to return to 1.
		this.scale = Mathf.Min(this.scale, this.maxScale);
		this.offset.localScale = new Vector3(this.scale, this.scale, 1f);
	}
}
