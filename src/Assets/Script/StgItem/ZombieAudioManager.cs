using UnityEngine;

/// <summary>
/// 僵尸的声音：同一类声音在一小段时间内只播一个，避免一群僵尸同时吼叫
/// </summary>
public class ZombieAudioManager
{
	// least time between two sounds of one ZombieAudioType, by its value
	private static readonly float[] minIntervals = { 3f, 0.1f, 1f, 1.5f, 2f, 0.5f };
	private static readonly float[] lastPlayTimes = { -100f, -100f, -100f, -100f, -100f, -100f };

	public static AudioSource Play(string name, ZombieAudioType type)
	{
		int index = (int)type;
		if (Time.time >= lastPlayTimes[index] && Time.time - lastPlayTimes[index] < minIntervals[index])
		{
			return null;
		}
		lastPlayTimes[index] = Time.time;
		return AudioManager.INSTANCE.Play(name);
	}
}
