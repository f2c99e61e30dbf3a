using UnityEngine;

public class TweenMatMainColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Color color = from + (to - from) * factor;
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			r.material.SetColor("_MainColor", color);
		}
	}
}
