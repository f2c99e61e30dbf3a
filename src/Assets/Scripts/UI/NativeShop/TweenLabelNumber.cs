using UnityEngine;

public class TweenLabelNumber : UITweener
{
	public int from = 0;
	public int to = 0;

	private UILabel mLabel;

	public UILabel cachedLabel
	{
		get
		{
			if (mLabel == null)
			{
				mLabel = GetComponent<UILabel>();
			}
			return mLabel;
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		cachedLabel.text = Mathf.RoundToInt(from + (to - from) * factor).ToString();
	}
}
