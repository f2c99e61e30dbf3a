using UnityEngine;

public class TweenUIPanel : UITweener
{
	public float from = 1f;
	public float to = 1f;

	private UIPanel mPanel;

	private UIPanel panel
	{
		get
		{
			if (mPanel == null)
			{
				mPanel = GetComponent<UIPanel>();
			}
			return mPanel;
		}
	}

	public float alpha
	{
		get { return panel.alpha; }
		set { panel.alpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		alpha = Mathf.Lerp(from, to, factor);
	}
}
