using UnityEngine;

public class TweenMatDissolve : UITweener
{
	public float from = 0f;
	public float to = 1f;

	public static TweenMatDissolve Begin(GameObject go, float duration, float amount)
	{
		TweenMatDissolve tween = go.GetComponent<TweenMatDissolve>();
		if (tween == null)
		{
			tween = go.AddComponent<TweenMatDissolve>();
		}
		tween.from = go.GetComponent<Renderer>().material.GetFloat("_Amount");
		tween.to = amount;
		tween.duration = duration;
		tween.ResetFactor();
		tween.ResetStart();
		tween.Play(true);
		return tween;
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		GetComponent<Renderer>().material.SetFloat("_Amount", from + (to - from) * factor);
	}
}
