using UnityEngine;

/// <summary>
/// The slow motion of a killing headshot: time runs at slowScale for slowTime real seconds. Clear ends it at
/// once (the hero moves on, or something else takes time over); while disabled it does not start.
/// </summary>
public class GameSlowMotion : MonoBehaviour
{
	public static GameSlowMotion INSTANCE;

	public float slowScale = 0.3f;
	public float slowTime = 0.5f;

	private float timer = -1f;

	void Awake()
	{
		INSTANCE = this;
	}

	public void Play()
	{
		if (!enabled || HeroController.INSTANCE.isLoaded)
		{
			return;
		}
		timer = slowTime;
		Time.timeScale = slowScale;
	}

	public void Clear()
	{
		if (timer >= 0f)
		{
			timer = -1f;
			Time.timeScale = 1f;
		}
	}

	void Update()
	{
		if (timer < 0f)
		{
			return;
		}
		timer -= Time.unscaledDeltaTime;
		if (timer < 0f)
		{
			Time.timeScale = 1f;
		}
	}
}
