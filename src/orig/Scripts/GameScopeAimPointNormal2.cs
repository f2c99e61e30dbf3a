/*
 * Crosshair overlay. Arrow sprites spread outward with each shot and ease back, side sprites are
 * placed by accuracy, and sprite colour follows the aimed state. The arrow spread is stored in
 * arrowScale, which Shoot raises and Update decays back to 1.
 */
using UnityEngine;

public class GameAimPointNormal2 : GameScopeAbs
{
	public UITweener[] tweeners;
	public Transform[] arrowTrans;
	public Transform[] spriteTrans;
	private float baseAccOffset = 10f;
	private float baseAccOffsetAdd = 1f;
	private float arrowOffset = 20f;
	private static Vector3 baseAccScale = new Vector3(4f, 15f, 1f);
	private static Vector3 baseAccScaleAdd = new Vector3(0.02f, 0.2f, 0f);
	private UISprite[] _sprites;
	private bool isShown = false;
	private static Color normalColor = new Color(1f, 1f, 1f, 0.8f);
	private static Color aimedColor = new Color(1f, 1f, 1f, 0.8f);
	private bool isAimed = false;
	private float arrowScale = 1f;
	private float arrowForceMul = 0.5f;

	private float arrowBackSpeed = 1f;

	/// <summary>
	/// Collected once, including inactive children, and cached for later colour changes.
	/// </summary>
	private UISprite[] sprites
	{
		get
		{
			if (this._sprites == null)
			{
				this._sprites = base.GetComponentsInChildren<UISprite>(true);
			}
			return this._sprites;
		}
	}

	public override void Shoot(float fireForce)
	{
		// For example, a fireForce of 2 raises arrowScale from 1 to 2, which moves the arrows 20
		// units left.
		this.arrowScale += fireForce * this.arrowForceMul;
		this.SetScale();
	}

	public override void Show()
	{
		// A repeated Show does not restart the tweens or reset the spread.
		if (this.isShown)
		{
			return;
		}
		this.isShown = true;
		this.arrowScale = 1f;
		this.SetScale();
		for (int i = 0; i < this.tweeners.Length; i++)
		{
			this.tweeners[i].ResetFactor();
			this.tweeners[i].ResetStart();
			this.tweeners[i].Play(true);
		}
		base.gameObject.SetActive(true);
	}

	public override void Hide()
	{
		this.isShown = false;
		base.gameObject.SetActive(false);
	}

	public override void SetAcc(float acc)
	{
		for (int i = 0; i < this.spriteTrans.Length; i++)
		{
			// Offset grows linearly with acc. For example, acc 5 puts the sprites at x=-15, and
			// acc 0 puts them at -10.
			this.spriteTrans[i].localPosition = new Vector3(-acc * this.baseAccOffsetAdd - this.baseAccOffset, 0f, 0f);
		}
	}

	public override void SetAimed(bool aimed)
	{
		// Colours are reassigned only when the state actually changes.
		if (this.isAimed == aimed)
		{
			return;
		}
		this.isAimed = aimed;
		for (int i = 0; i < this.sprites.Length; i++)
		{
			this.sprites[i].color = ((!this.isAimed) ? GameAimPointNormal2.normalColor : GameAimPointNormal2.aimedColor);
		}
	}

	private void Update()
	{
		float num = base.UpdateRealTimeDelta();
		// Positions are set before the decay, so they show the previous frame's spread.
		this.SetScale();
		// Decay is proportional to the square of the spread, so a wide spread closes fast. For
		// example, at scale 2 with dt 0.02 the spread drops by 0.08.
		this.arrowScale -= num * this.arrowBackSpeed * this.arrowScale * this.arrowScale;
		this.arrowScale = Mathf.Max(this.arrowScale, 1f);
	}

	private void SetScale()
	{
		for (int i = 0; i < this.arrowTrans.Length; i++)
		{
			this.arrowTrans[i].localPosition = new Vector3(-(this.arrowScale - 1f) * this.arrowOffset, 0f, 0f);
		}
	}
}
