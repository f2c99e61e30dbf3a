/*
 * Scope overlay with a muzzle flash. Each shot enlarges the image slightly and lights a flash
 * sprite whose alpha fades as lightTime runs down. Scale and flash both relax in Update.
 */
using UnityEngine;

public class GameScopeLight : GameScopeAbs
{
	public TweenUIPanel panelTweener;

	public Transform offsetTrans;

	public UISprite light;

	public float lightTime;

	private float scale = 1f;

	private float speed = 1f;

	private float scaleUp = 0.02f;

	private float maxLightTime = 0.2f;

	private void Update()
	{
		float num = base.UpdateRealTimeDelta();
		this.SetScale();
		this.scale -= num * this.speed * this.scale;
		this.scale = Mathf.Max(this.scale, 1f);
		// After a shot, lightTime of 0.1 against a maximum of 0.2 starts the flash at half alpha
		// and fades it to zero over 0.1 seconds.
		this.lightTime -= Time.unscaledDeltaTime;
		this.light.alpha = this.lightTime / this.maxLightTime;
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
		this.lightTime = 0.1f;
	}
}
