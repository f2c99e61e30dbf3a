using UnityEngine;

public class TweenUIAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	private UIWidget[] mWidgets;

	private UIWidget[] widgets
	{
		get
		{
			if (mWidgets == null)
			{
				mWidgets = GetComponentsInChildren<UIWidget>(true);
			}
			return mWidgets;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		float alpha = Mathf.Lerp(from, to, factor);
		for (int i = 0; i < widgets.Length; i++)
		{
			widgets[i].alpha = alpha;
		}
	}
}
