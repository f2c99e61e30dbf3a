using UnityEngine;

/// <summary>
/// A flash of colour over the whole screen (a blow, a splash): the widget takes the colour and fades out in
/// the given time. A forced flash replaces the one going on.
/// </summary>
public class GameMenuColorFlash : MonoBehaviour
{
	public UIWidget widget;

	private Color color;
	private float duration;
	private float timer = -1f;

	public void FlashToForced(Color flashColor, float time)
	{
		color = flashColor;
		duration = Mathf.Max(time, 0.01f);
		timer = 0f;
		widget.color = color;
	}

	void Update()
	{
		if (timer < 0f)
		{
			return;
		}
		timer += Time.unscaledDeltaTime;
		float alpha = color.a * (1f - timer / duration);
		if (timer >= duration)
		{
			alpha = 0f;
			timer = -1f;
		}
		widget.color = new Color(color.r, color.g, color.b, alpha);
	}
}
