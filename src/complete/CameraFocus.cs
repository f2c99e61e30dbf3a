using UnityEngine;
using System;

/// <summary>
/// A look at something of the stage: the scene camera goes in showTime to look at the target's centre, under a
/// screen effect, shows a word (CameraFocusUI), stays, and comes back; then the look's end action runs. A pausing
/// look stops time and waits for a click (CameraFocusUI.OnClickNext); the others last duration.
/// Styles: ROTATE turns in place; LINEAR goes half way to the centre; CUSTOM_POSITION_VALUE goes to the given
/// position, CUSTOM_POSITION_PERCENT that part (its x) of the way; CUSTOM_ROTATION_VALUE takes the given rotation.
/// </summary>
public class CameraFocus : MonoBehaviour
{
	public static CameraFocus INSTANCE;

	private Transform cam;
	private Vector3 localPosition;
	private Quaternion localRotation;
	private Vector3 startPosition;
	private Quaternion startRotation;
	private Vector3 targetPosition;
	private Quaternion targetRotation;
	private string word;
	private bool isPause;
	private Action endAction;
	private C_SCREEN_EFFECT.CEffect effect;
	private float duration;
	private float showTime;
	private float timer;
	private float pausedTimeScale;
	private bool isLooking;
	private bool isWordShown;

	void Awake()
	{
		INSTANCE = this;
	}

	public void CameraLook(GameObject target, CameraFocusStyle style, string showWord, bool isPause, Action endAction,
		Vector3 customPosition, Vector3 customRotation, Vector3 centerOffset, C_SCREEN_EFFECT.CEffect effect, float duration, float showTime)
	{
		Debug.Log("Camera looks at " + target.name);
		cam = GameCameraController.INSTANCE.mainCameraTrans;
		localPosition = cam.localPosition;
		localRotation = cam.localRotation;
		startPosition = cam.position;
		startRotation = cam.rotation;
		Vector3 center = target.transform.TransformPoint(centerOffset);
		switch (style)
		{
			case CameraFocusStyle.LINEAR:
				targetPosition = Vector3.Lerp(startPosition, center, 0.5f);
				break;
			case CameraFocusStyle.CUSTOM_POSITION_VALUE:
				targetPosition = customPosition;
				break;
			case CameraFocusStyle.CUSTOM_POSITION_PERCENT:
				targetPosition = Vector3.Lerp(startPosition, center, customPosition.x);
				break;
			default:
				targetPosition = startPosition;
				break;
		}
		targetRotation = style == CameraFocusStyle.CUSTOM_ROTATION_VALUE ? Quaternion.Euler(customRotation) : Quaternion.LookRotation(center - targetPosition);
		word = showWord;
		this.isPause = isPause;
		this.endAction = endAction;
		this.effect = effect;
		this.duration = duration;
		this.showTime = showTime;
		timer = 0f;
		isLooking = true;
		isWordShown = false;
		GameCameraController.INSTANCE.DisableMove();
		GameMenu.INSTANCE.SetControllerVisible(false);
		C_SCREEN_EFFECT.ScreenEffect.INSTANCE.PushEffect(effect, 0.1f, 1f);
		if (isPause)
		{
			pausedTimeScale = Time.timeScale;
			Time.timeScale = 0f;
		}
	}

	void LateUpdate()
	{
		if (!isLooking)
		{
			return;
		}
		timer += Time.unscaledDeltaTime;
		float t = showTime > 0f ? Mathf.Clamp01(timer / showTime) : 1f;
		cam.position = Vector3.Lerp(startPosition, targetPosition, t);
		cam.rotation = Quaternion.Slerp(startRotation, targetRotation, t);
		if (t >= 1f && !isWordShown)
		{
			isWordShown = true;
			if (!string.IsNullOrEmpty(word) && CameraFocusUI.INSTANCE != null)
			{
				CameraFocusUI.INSTANCE.Show(word);
			}
		}
		if (!isPause && timer >= duration)
		{
			End();
		}
	}

	public void OnClick()
	{
		if (isLooking && isPause && isWordShown)
		{
			End();
		}
	}

	private void End()
	{
		isLooking = false;
		cam.localPosition = localPosition;
		cam.localRotation = localRotation;
		if (!string.IsNullOrEmpty(word) && CameraFocusUI.INSTANCE != null)
		{
			CameraFocusUI.INSTANCE.Dismiss();
		}
		C_SCREEN_EFFECT.ScreenEffect.INSTANCE.PopEffect(effect, 0.1f, 1f);
		if (isPause)
		{
			Time.timeScale = pausedTimeScale;
		}
		GameCameraController.INSTANCE.EnableMove();
		GameMenu.INSTANCE.SetControllerVisible(true);
		Action end = endAction;
		endAction = null;
		if (end != null)
		{
			end();
		}
	}
}
