using UnityEngine;
using System.Collections.Generic;

// The sounds that come with a gun's bundle ("Gun/<gun>_Shoot", "Gun/<gun>_Reload"), kept by their names so that
// AudioManager plays them as it plays the sounds of Resources/Sound.
public class ClipManager
{
	private static Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();

	public static void AddClip(string name, AudioClip clip)
	{
		clips[name] = clip;
	}

	// the clip kept under that name, or null
	public static AudioClip GetClip(string name)
	{
		AudioClip clip;
		clips.TryGetValue(name, out clip);
		return clip;
	}
}
