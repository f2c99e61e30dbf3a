using UnityEngine;
using System.Collections.Generic;

public class AssetBundleStorer
{
	private static Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
	private static Dictionary<string, int> users = new Dictionary<string, int>();

	public static void Add(string name, AssetBundle bundle)
	{
		if (bundle == null)
		{
			return;
		}
		if (bundles.ContainsKey(name) && bundles[name] != bundle)
		{
			bundles[name].Unload(false);
		}
		bundles[name] = bundle;
		users[name] = users.ContainsKey(name) ? users[name] + 1 : 1;
	}

	public static AssetBundle Get(string name)
	{
		return bundles.ContainsKey(name) ? bundles[name] : null;
	}

	public static void Release(string name)
	{
		if (!users.ContainsKey(name))
		{
			return;
		}
		users[name]--;
		if (users[name] <= 0)
		{
			ReleaseForced(name);
		}
	}

	public static void ReleaseForced(string name)
	{
		if (bundles.ContainsKey(name))
		{
			bundles[name].Unload(false);
			bundles.Remove(name);
		}
		users.Remove(name);
	}
}
