// Stand-in for NGUI's TweenAlpha: tweens the alpha of the panel on its object, or else of its widgets.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		float alpha = from + (to - from) * factor;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.alpha = alpha;
			return;
		}
		foreach (UIWidget widget in GetComponents<UIWidget>())
		{
			widget.alpha = alpha;
		}
	}
}
