using UnityEngine;
using System;
using System.Collections.Generic;
using ZOMBIE_PATH;

/// <summary>
/// The scene camera dragged along a path to a point of the stage and back: it flies from where it is through
/// the path's nodes in moveToDuration (eased by the method; isSmoothStartEnd slows it at each node), turning to
/// the direction of the last leg, stays focusDuration, then flies back to the hero in backDuration, or jumps
/// back at once when isSkipback. Then endAction runs, once.
/// </summary>
public class CameraDragFocus : MonoBehaviour
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
	}

	public static CameraDragFocus INSTANCE;

	public Action endAction;

	private PositionCurve curve = new PositionCurve();
	private Transform cam;
	private Vector3 localPosition;
	private Quaternion localRotation;
	private Quaternion startRotation;
	private Vector3 focusPosition;
	private Quaternion focusRotation;
	private float moveToDuration;
	private float focusDuration;
	private float backDuration;
	private bool isSkipback;
	private Method method;
	private float timer;
	private bool isRunning;

	void Awake()
	{
		INSTANCE = this;
	}

	public void StartTask(ZombiePath path, float moveToDuration, float focusDuration, float backDuration, bool isSkipback, bool isSmoothStartEnd, Method method)
	{
		cam = GameCameraController.INSTANCE.mainCameraTrans;
		localPosition = cam.localPosition;
		localRotation = cam.localRotation;
		startRotation = cam.rotation;
		List<Vector3> points = new List<Vector3>();
		points.Add(cam.position);
		for (int i = 0; i < path.nodeList.Count; i++)
		{
			points.Add(path.nodeList[i].position);
		}
		curve.isSmoothStartEnd = isSmoothStartEnd;
		curve.AddKeyOfConnection(points, null);
		focusPosition = points[points.Count - 1];
		Vector3 lastLeg = points.Count > 1 ? focusPosition - points[points.Count - 2] : Vector3.zero;
		focusRotation = lastLeg.sqrMagnitude > 0f ? Quaternion.LookRotation(lastLeg) : startRotation;
		this.moveToDuration = moveToDuration;
		this.focusDuration = focusDuration;
		this.backDuration = backDuration;
		this.isSkipback = isSkipback;
		this.method = method;
		timer = 0f;
		isRunning = true;
		GameCameraController.INSTANCE.DisableMove();
		GameMenu.INSTANCE.SetControllerVisible(false);
	}

	void LateUpdate()
	{
		if (!isRunning)
		{
			return;
		}
		timer += Time.deltaTime;
		if (timer < moveToDuration)
		{
			float p = Ease(timer / moveToDuration);
			Vector3 position = focusPosition;
			Vector3 normal = Vector3.up;
			curve.Evaluate(p, ref position, ref normal);
			cam.position = position;
			cam.rotation = Quaternion.Slerp(startRotation, focusRotation, p);
			return;
		}
		float back = timer - moveToDuration - focusDuration;
		if (back < 0f)
		{
			cam.position = focusPosition;
			cam.rotation = focusRotation;
			return;
		}
		if (!isSkipback && back < backDuration)
		{
			float p = Ease(back / backDuration);
			cam.position = Vector3.Lerp(focusPosition, cam.parent.TransformPoint(localPosition), p);
			cam.rotation = Quaternion.Slerp(focusRotation, cam.parent.rotation * localRotation, p);
			return;
		}
		isRunning = false;
		cam.localPosition = localPosition;
		cam.localRotation = localRotation;
		GameCameraController.INSTANCE.EnableMove();
		GameMenu.INSTANCE.SetControllerVisible(true);
		Action end = endAction;
		endAction = null;
		if (end != null)
		{
			end();
		}
	}

	private float Ease(float t)
	{
		switch (method)
		{
			case Method.EaseIn:
				return t * t;
			case Method.EaseOut:
				return t * (2f - t);
			case Method.EaseInOut:
				return t * t * (3f - 2f * t);
			default:
				return t;
		}
	}
}
