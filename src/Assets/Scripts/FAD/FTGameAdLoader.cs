using UnityEngine;

// The game's own cross-promotion ads (banner icons and the feature ad): the phone's ad plugin loads up to count of them.
public static class FTGameAdLoader
{
	public static void StartLoad (int count)
	{
		AndroidUtil.GetClass ("com.lantevan.plugin.GameAdWrapper").CallStatic ("StartLoad", AndroidUtil.acitivity, count);
	}
}
