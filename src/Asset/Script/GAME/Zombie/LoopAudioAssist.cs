using UnityEngine;

/// <summary>
/// 循环音效的辅助：放在循环的AudioSource上，Play重新响起，Stop淡出后停下
/// </summary>
public class LoopAudioAssist : MonoBehaviour
{
	private AudioSource source;
	private float fullVolume = 1f;
	private float fadeTime;
	private float fadeTimer;
	private float fadeFrom;
	private bool isFading;

	void Awake()
	{
		source = GetComponent<AudioSource>();
		fullVolume = source.volume;
	}

	public void Play()
	{
		isFading = false;
		source.volume = fullVolume;
		if (!source.isPlaying)
		{
			source.Play();
		}
	}

	// fades out from the volume fromVolume (a share of the full one) to silence in duration seconds
	public void Stop(float duration, float fromVolume)
	{
		if (!source.isPlaying)
		{
			return;
		}
		isFading = true;
		fadeTime = duration;
		fadeTimer = 0f;
		fadeFrom = fromVolume * fullVolume;
		source.volume = fadeFrom;
	}

	public void ForceStop()
	{
		isFading = false;
		source.Stop();
	}

	void Update()
	{
		if (!isFading)
		{
			return;
		}
		fadeTimer += Time.deltaTime;
		if (fadeTimer >= fadeTime)
		{
			ForceStop();
		}
		else
		{
			source.volume = fadeFrom * (1f - fadeTimer / fadeTime);
		}
	}
}
