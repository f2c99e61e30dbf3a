// Stand-in for NGUI's IgnoreTimeScale: a script that measures the real time between its updates, for tweens and effects that run while the game is paused or slowed.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	private float mLastRealTime;
	private float mRealTimeDelta;

	public float realTimeDelta
	{
		get { return mRealTimeDelta; }
	}

	protected virtual void OnEnable()
	{
		mLastRealTime = Time.realtimeSinceStartup;
		mRealTimeDelta = 0f;
	}

	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		mRealTimeDelta = Mathf.Max(0f, now - mLastRealTime);
		mLastRealTime = now;
		return mRealTimeDelta;
	}
}
