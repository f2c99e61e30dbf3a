// Stand-in for NGUI's TweenFOV: tweens the field of view of the camera on its object.
using UnityEngine;

public class TweenFOV : UITweener
{
	public float from = 60f;
	public float to = 60f;

	private Camera mCamera;

	public Camera camera
	{
		get
		{
			if (mCamera == null)
			{
				mCamera = GetComponent<Camera>();
			}
			return mCamera;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		camera.fieldOfView = from + (to - from) * factor;
	}
}
