using UnityEngine;

/// <summary>
/// Boss咆哮时扑面的热浪扭曲：挂在扭曲相机前，强度升起、保持、落下
/// </summary>
public class BossFaceAir : MonoBehaviour
{
	private const float fadeTime = 0.5f;

	// the distortion's strength now (drawing only)
	public float currentAmount;

	private float amount;
	private float duration;
	private float timer;

	public void Play(float fduration, float famount)
	{
		duration = Mathf.Max(fduration, fadeTime);
		amount = famount;
		timer = 0f;
		gameObject.SetActive(true);
	}

	public void Stop()
	{
		if (timer < duration - fadeTime)
		{
			timer = duration - fadeTime;
		}
	}

	void Update()
	{
		timer += Time.deltaTime;
		if (timer >= duration)
		{
			currentAmount = 0f;
			gameObject.SetActive(false);
			return;
		}
		currentAmount = amount * Mathf.Clamp01(Mathf.Min(timer, duration - timer) / fadeTime);
	}
}
