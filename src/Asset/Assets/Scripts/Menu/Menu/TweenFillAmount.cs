using UnityEngine;

public class TweenFillAmount : UITweener
{
	public float from = 0f;
	public float to = 1f;

	private UISprite mSprite;

	public UISprite cachedSprite
	{
		get
		{
			if (mSprite == null)
			{
				mSprite = GetComponent<UISprite>();
			}
			return mSprite;
		}
	}

	public float fillAmount
	{
		get { return cachedSprite.fillAmount; }
		set { cachedSprite.fillAmount = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		fillAmount = from + (to - from) * factor;
	}
}
