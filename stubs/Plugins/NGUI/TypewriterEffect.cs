// Stand-in for NGUI's TypewriterEffect: shows its label's text a few characters at a time, in real time.
using UnityEngine;

public class TypewriterEffect : IgnoreTimeScale
{
	public int charsPerSecond = 40;

	private UILabel mLabel;
	private string mText;
	private float mShown = 0f;

	void Start()
	{
		mLabel = GetComponent<UILabel>();
		mText = mLabel.text;
		mLabel.text = string.Empty;
	}

	void Update()
	{
		if (mText == null || mShown >= mText.Length)
		{
			return;
		}
		mShown += UpdateRealTimeDelta() * charsPerSecond;
		mLabel.text = mText.Substring(0, Mathf.Min(mText.Length, Mathf.FloorToInt(mShown)));
	}

	public void Finish()
	{
		if (mText != null)
		{
			mShown = mText.Length;
			mLabel.text = mText;
		}
	}
}
