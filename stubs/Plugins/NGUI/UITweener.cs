// Stand-in for the game's copy of NGUI's UITweener, with the game's additions (the damped method, the part delegate, ping-pong that stops, ResetStart/ResetFactor): a tween from 0 to 1 over duration after delay, sampled by its subclasses, that tells eventReceiver when it ends.
using UnityEngine;

public abstract class UITweener : IgnoreTimeScale
{
	public enum Method
	{
		Linear,
		EaseIn,
		EaseOut,
		EaseInOut,
		DampOut,
	}

	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public delegate void TweenPartDelegate();

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public float dampLog = 2f;
	public float dampShakTimes = 1f;
	public bool isPingPongLoop = true;
	public float partFactor = 0.5f;
	public TweenPartDelegate tweenPartDelegate;
	public GameObject eventReceiver;
	public string callWhenFinished;

	private float mFactor = 0f;
	private float mDirection = 1f;
	private bool mStarted = false;
	private float mStartTime = 0f;
	private bool mPartCalled = false;
	private bool mBounced = false;

	public float tweenFactor
	{
		get { return mFactor; }
	}

	void Update()
	{
		float delta = ignoreTimeScale ? UpdateRealTimeDelta() : Time.deltaTime;
		float time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;

		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time < mStartTime)
		{
			return;
		}
		delta = Mathf.Min(delta, time - mStartTime);

		float before = mFactor;
		mFactor += duration > 0f ? mDirection * delta / duration : mDirection;
		bool finished = false;

		if (style == Style.Loop)
		{
			mFactor -= Mathf.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f || mFactor < 0f)
			{
				bool atStart = mFactor < 0f;
				mFactor = atStart ? -mFactor : 2f - mFactor;
				mDirection = -mDirection;
				if (!isPingPongLoop && mBounced)
				{
					mFactor = atStart ? 0f : 1f;
					finished = true;
				}
				mBounced = true;
			}
		}
		else if (mFactor > 1f || mFactor < 0f)
		{
			mFactor = Mathf.Clamp01(mFactor);
			finished = true;
		}

		if (!mPartCalled && tweenPartDelegate != null && mDirection > 0f && before < partFactor && mFactor >= partFactor)
		{
			mPartCalled = true;
			tweenPartDelegate();
		}

		Sample(mFactor, finished);

		if (finished)
		{
			enabled = false;
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			{
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public void Sample(float factor, bool isFinished)
	{
		float value = Mathf.Clamp01(factor);

		switch (method)
		{
		case Method.EaseIn:
			value = 1f - Mathf.Cos(value * Mathf.PI * 0.5f);
			break;
		case Method.EaseOut:
			value = Mathf.Sin(value * Mathf.PI * 0.5f);
			break;
		case Method.EaseInOut:
			value = 0.5f - 0.5f * Mathf.Cos(value * Mathf.PI);
			break;
		case Method.DampOut:
			// a shake that dies away: dampShakTimes swings, shrinking by dampLog, ending at the target
			value = 1f - Mathf.Exp(-dampLog * value) * (1f - value) * Mathf.Cos(2f * Mathf.PI * dampShakTimes * value);
			break;
		}

		OnUpdate(value, isFinished);
	}

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		mBounced = false;
		mPartCalled = false;
		enabled = true;
	}

	public void ResetStart()
	{
		mStarted = false;
		mPartCalled = false;
		mBounced = false;
	}

	public void ResetFactor()
	{
		mFactor = 0f;
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}
