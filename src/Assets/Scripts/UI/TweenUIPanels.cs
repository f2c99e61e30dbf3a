using UnityEngine;

public class TweenUIPanels : UITweener
{
	public UIPanel[] panels;
	public float from = 1f;
	public float to = 1f;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		float alpha = from + (to - from) * factor;
		for (int i = 0; i < panels.Length; i++)
		{
			panels[i].alpha = alpha;
		}
	}
}
