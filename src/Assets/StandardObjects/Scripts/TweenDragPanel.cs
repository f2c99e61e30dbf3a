using UnityEngine;

public class TweenDragPanel : UITweener
{
	public float from = 0f;
	public float to = 0f;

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

	// how far the panel's contents are moved along x; its clipping range stays where it is on the screen
	public float offset
	{
		get { return -panel.clipRange.x; }
		set
		{
			transform.localPosition += new Vector3(value - offset, 0f, 0f);
			Vector4 clip = panel.clipRange;
			panel.clipRange = new Vector4(-value, clip.y, clip.z, clip.w);
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		offset = from + (to - from) * factor;
	}
}
