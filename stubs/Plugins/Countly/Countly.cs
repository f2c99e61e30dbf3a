// Stand-in for the Countly analytics SDK (Countly, CountlyEvent): nothing is sent; each event it would post is printed.
using System.Collections.Generic;
using UnityEngine;

public class Countly
{
	public static readonly Countly Instance = new Countly();

	public void PostEvent(CountlyEvent e)
	{
		string segmentation = string.Empty;
		if (e.Segmentation != null)
		{
			foreach (KeyValuePair<string, string> pair in e.Segmentation)
			{
				segmentation += " " + pair.Key + "=" + pair.Value;
			}
		}
		Debug.Log("Countly: event " + e.Key + " count " + e.Count + (e.Sum.HasValue ? " sum " + e.Sum.Value : string.Empty) + segmentation);
	}
}

public class CountlyEvent
{
	public string Key;
	public int Count;
	public double? Sum;
	public Dictionary<string, string> Segmentation;
}
