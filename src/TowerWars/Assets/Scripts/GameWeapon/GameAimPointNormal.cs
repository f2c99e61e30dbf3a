/*
 * Drives a hip-fire crosshair whose arrows kick outward when Shoot raises arrowScale and drift
 * back as Update shrinks it toward 1. SetScale turns that scale into arrow positions. SetAcc
 * spreads and stretches the accuracy sprites, and SetAimed recolours every child sprite. Show
 * restarts the tweeners only when the crosshair was hidden.
 */
using UnityEngine;

public class GameAimPointNormal : GameScopeAbs
{
	public UITweener[] tweeners; // tweeners pool to play effect
	public Transform[] arrowTrans; // arrow transforms for aimed point
	public Transform[] spriteTrans; // acc display of aimed point
	private UISprite[] _sprites; // sprites for our aimed point
	/// <summary>
	/// Cached on first use; finds every child UISprite, inactive ones included.
	/// </summary>
	private UISprite[] sprites
	{
		get
		{
			if (_sprites == null)
			{
				_sprites = GetComponentsInChildren<UISprite>(true);
			}
			return _sprites;
		}
	}

	public float arrowScale = 1;
	public float arrowBaseScale = 1;
	private const float baseAccOffset = 5;
	private const float baseAccOffsetAdd = 1;
	private static Vector3 baseAccScale = new Vector3(4f, 15f, 1);
	private static Vector3 baseAccScaleAdd = new Vector3(0.02f, 0.2f, 0);
	private static Color normalColor = new Color(1, 1, 1, 0.8f);
	private static Color aimedColor = new Color(1, 1, 1, 0.8f);

	private const float arrowOffset = 20; // as name
	private const float arrowForceMul = 0.5f; // as name
	private const float arrowBackSpeed = 1f; // as name

	private bool isShown = false;
	private bool isAimed = false;

	public override void Shoot(float fireForce)
	{
		// Example: a fireForce of 2 adds 1 to arrowScale, which moves the arrows 20 units further
		// out.
		arrowScale += fireForce * arrowForceMul;
		SetScale();
	}

	public override void Show()
	{
		if (isShown)
		{
			return;
		}
		isShown = true;

		arrowScale = 1;
		SetScale();
		for (int i = 0; i < tweeners.Length; i++)
		{
			tweeners[i].ResetFactor();
			tweeners[i].ResetStart();
			tweeners[i].Play(true);
		}
		gameObject.SetActive(true);
	}

	public override void Hide()
	{
		isShown = false;
		gameObject.SetActive(false);
	}

	public override void SetAcc(float acc)
	{
		for (int i = 0; i < spriteTrans.Length; i++)
		{
			// Example: an acc of 10 puts each sprite at y 15 with scale (4.2, 17, 1).
			spriteTrans[i].localPosition = new Vector3(0, acc * baseAccOffsetAdd + baseAccOffset, 0);
			spriteTrans[i].localScale = baseAccScaleAdd * acc + baseAccScale;
			arrowBaseScale = acc;
		}
	}
	
	public override void SetAimed(bool aimed)
	{
		if (isAimed == aimed)
		{
			return;
		}
		isAimed = aimed;
		
		for (int i = 0; i < sprites.Length; i++)
		{
			sprites[i].color = isAimed ? aimedColor : normalColor;
		}
	}

	private void Update()
	{
		float deltaTime = this.UpdateRealTimeDelta();
		SetScale();
		// The decay grows with the square of the scale, so wide kicks shrink fast. From 2 with a
		// 0.1 s step it drops to 1.6, placing the arrows at y 12. It is never allowed below 1.
		arrowScale -= deltaTime * arrowBackSpeed * arrowScale * arrowScale;
		arrowScale = Mathf.Max(arrowScale, 1);
	}

	private void SetScale()
	{
		for (int i = 0; i < arrowTrans.Length; i++)
		{
			arrowTrans[i].localPosition = new Vector3(0, (arrowScale - 1) * arrowOffset, 0);
		}
	}
}
