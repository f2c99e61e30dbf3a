using UnityEngine;
using System.Collections;

public class AudioManager : MonoBehaviour
{
	public static AudioManager INSTANCE;

	private const string SoundDir = "Sound/";

	private AudioSource bgSource;

	void Awake()
	{
		INSTANCE = this;
		DontDestroyOnLoad(gameObject);
	}

	public AudioSource Play(string clipName)
	{
		return Play(clipName, Vector3.zero, 1f, 1f, false, false);
	}

	public AudioSource Play(string clipName, float volume)
	{
		return Play(clipName, Vector3.zero, volume);
	}

	public AudioSource Play(string clipName, Vector3 position, float volume = 1f, float pitch = 1f, bool loop = false, bool ignoreTimeScale = false)
	{
		// a gun's own sounds come with its bundle
		AudioClip clip = ClipManager.GetClip(clipName);
		if (clip == null)
		{
			clip = Resources.Load(SoundDir + clipName, typeof(AudioClip)) as AudioClip;
		}

		GameObject obj = new GameObject(clipName);
		obj.transform.parent = transform;
		obj.transform.position = position;

		AudioSource source = obj.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		// sounds of the game slow down with it, but not those that ignore the time scale
		source.pitch = ignoreTimeScale ? pitch : pitch * Time.timeScale;
		source.loop = loop;
		source.mute = !Profile.soundEnable;
		source.Play();

		if (!loop)
		{
			Destroy(obj, clip.length / Mathf.Max(source.pitch, 0.01f));
		}
		return source;
	}

	public AudioSource PlayIgnoreTimeScale(string clipName, float volume = 1f)
	{
		return Play(clipName, Vector3.zero, volume, 1f, false, true);
	}

	public AudioSource Play(string clipName, Vector3 position, bool loop)
	{
		return Play(clipName, position, 1f, 1f, loop, false);
	}

	public void PlayDelay(string clipName, float delay)
	{
		PlayDelay(clipName, delay, Vector3.zero, 1f, 1f, false);
	}

	public void PlayDelay(string clipName, float delay, Vector3 position)
	{
		PlayDelay(clipName, delay, position, 1f, 1f, false);
	}

	public void PlayDelay(string clipName, float delay, Vector3 position, bool loop)
	{
		PlayDelay(clipName, delay, position, 1f, 1f, loop);
	}

	public void PlayDelay(string clipName, float delay, Vector3 position, float volume, bool loop)
	{
		PlayDelay(clipName, delay, position, volume, 1f, loop);
	}

	public void PlayDelay(string clipName, float delay, Vector3 position, float volume, float pitch, bool loop)
	{
		StartCoroutine(PlayDelayRoutine(clipName, delay, position, volume, pitch, loop));
	}

	private IEnumerator PlayDelayRoutine(string clipName, float delay, Vector3 position, float volume, float pitch, bool loop)
	{
		yield return new WaitForSeconds(delay);
		Play(clipName, position, volume, pitch, loop);
	}

	public void PlayBG(string clipName)
	{
		StopBG();
		bgSource = gameObject.AddComponent<AudioSource>();
		bgSource.clip = Resources.Load(SoundDir + clipName, typeof(AudioClip)) as AudioClip;
		bgSource.loop = true;
		bgSource.mute = !Profile.musicEnable;
		bgSource.Play();
	}

	public void StopBG()
	{
		if (bgSource != null)
		{
			bgSource.Stop();
			Destroy(bgSource);
			bgSource = null;
		}
	}
}
