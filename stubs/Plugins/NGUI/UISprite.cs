// Stand-in for NGUI's UISprite: the name of its sprite in the atlas and how much of it is filled. The atlas is not shipped and nothing is drawn.
using UnityEngine;

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;

	private float mFillAmount = 1f;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
