/*
 * Drives a sniper scope's zoom dial: dragging the touchpad rotates the dial between -10 and 30
 * degrees, that angle is mapped linearly onto a zoom rate from 1 to maxZoom, and Update eases the
 * scene camera's field of view toward the angle that zoom implies. Create must run first, because
 * it sets maxZoom and places the dial sprite and label. ResetRegulator must run before the dial
 * reacts, because it turns enableControl on. Pulling the dial down to zoom 1 leaves aim mode
 * through the current weapon and switches control off again.
 */
using System;
using UnityEngine;

public class GameScopeRegulator : MonoBehaviour
{
	private const float maxAngle = 30f;

	private const float minAngle = -10f;

	public UILabel zoomRateLabel;

	public UISprite regSprite;

	public Transform regTrans;

	/// <summary>
	/// Must be set on the prefab before Awake runs, since Awake subscribes OnDrag to its onDrag
	/// event.
	/// </summary>
	public GameCameraTouchPad touchpad;

	[HideInInspector]
	public bool enableControl;

	/// <summary>
	/// Zoom the dial currently asks for. At or below 1 it means "leave aim mode" rather than a zoom
	/// level.
	/// </summary>
	private float targetZoomRate = 10f;

	private float maxZoom = 10f;

	/// <summary>
	/// Instantiates the dial prefab under the scope. The dial sprite goes dist units to the right,
	/// and the label sits 15 further right and 6 lower. The dial starts at full zoom.
	/// </summary>
	public static GameScopeRegulator Create(GameScopeImageSniper scope, float maxZoom, float dist)
	{
		Transform transform = UnityEngine.Object.Instantiate(PrefabResources.Get("UI/ScopeRegulator")) as Transform;
		transform.parent = scope.transform;
		transform.localScale = Vector3.one;
		transform.localPosition = Vector3.zero;
		GameScopeRegulator component = transform.GetComponent<GameScopeRegulator>();
		component.maxZoom = maxZoom;
		component.targetZoomRate = maxZoom;
		component.regSprite.transform.localPosition = new Vector3(dist, 0f, 0f);
		component.zoomRateLabel.transform.localPosition = new Vector3(dist + 15f, -6f, 0f);
		return component;
	}

	private void Awake()
	{
		this.touchpad.onDrag += new Action<Vector2>(this.OnDrag);
	}

	public void ResetRegulator()
	{
		this.enableControl = true;
		// A rate left at 1 by the last exit would make Update leave aim mode again at once, so it
		// is restored to full zoom.
		if (this.targetZoomRate <= 1f)
		{
			this.targetZoomRate = this.maxZoom;
		}
		this.zoomRateLabel.text = string.Format("{0:F1}", this.targetZoomRate) + "X";
		// Inverse of the mapping in OnDrag. For example, zoom 5.5 of max 10 gives 0.5, which puts
		// the dial at 10 degrees.
		float num = (this.targetZoomRate - 1f) / (this.maxZoom - 1f);
		this.regTrans.transform.localEulerAngles = new Vector3(0f, 0f, Mathf.Lerp(-10f, 30f, num));
		this.ResetFov();
	}

	private void OnDrag(Vector2 delta)
	{
		if (!this.enableControl)
		{
			return;
		}
		float num = this.regTrans.transform.localEulerAngles.z;
		// Euler z reads back in 0..360, so a dial at -5 degrees would come back as 355. Wrapping
		// restores the signed angle before adding and clamping.
		num = NGUIMath.WrapAngle(num);
		// Each pixel of vertical drag turns the dial 0.2 degrees.
		num += delta.y * 0.2f;
		num = Mathf.Clamp(num, -10f, 30f);
		this.regTrans.transform.localEulerAngles = new Vector3(0f, 0f, num);
		// Maps -10..30 degrees onto 0..1. For example, 10 degrees gives 0.5, which is zoom 5.5
		// when maxZoom is 10.
		float num2 = (num - -10f) / 40f;
		this.targetZoomRate = Mathf.Lerp(1f, this.maxZoom, num2);
		this.zoomRateLabel.text = string.Format("{0:F1}", this.targetZoomRate) + "X";
	}

	private void Update()
	{
		if (!this.enableControl)
		{
			return;
		}
		// A dial at its lowest position ends aiming once and disables control until the next
		// ResetRegulator.
		if (this.targetZoomRate <= 1f)
		{
			GameWeapon nowWeapon = HeroController.INSTANCE.weaponController.nowWeapon;
			if (nowWeapon == null)
			{
				return;
			}
			if (nowWeapon.isAimed)
			{
				nowWeapon.AimClick();
				this.enableControl = false;
			}
		}
		else
		{
			GameWeapon nowWeapon2 = HeroController.INSTANCE.weaponController.nowWeapon;
			if (nowWeapon2 == null)
			{
				return;
			}
			if (!nowWeapon2.isAimed)
			{
				return;
			}
			float fieldOfView = GameCameraController.INSTANCE.sceneCamera.fieldOfView;
			// Field of view is 2*asin(sin(pi/8)/zoom) in degrees. Zoom 1 gives 45 degrees and zoom
			// 10 gives about 4.4 degrees. The Lerp then closes about 5*dt of the remaining gap
			// each frame.
			float num = Mathf.Asin(Mathf.Sin(0.3926991f) / this.targetZoomRate) * 360f / 3.14159274f;
			GameCameraController.INSTANCE.sceneCamera.fieldOfView = Mathf.Lerp(fieldOfView, num, Time.unscaledDeltaTime * 5f);
		}
	}

	/// <summary>
	/// Sets the field of view for the current zoom at once, without easing, so the view starts at
	/// the right zoom when aiming begins.
	/// </summary>
	private void ResetFov()
	{
		float fieldOfView = GameCameraController.INSTANCE.sceneCamera.fieldOfView;
		float num = Mathf.Asin(Mathf.Sin(0.3926991f) / this.targetZoomRate) * 360f / 3.14159274f;
		GameCameraController.INSTANCE.sceneCamera.fieldOfView = num;
	}
}
