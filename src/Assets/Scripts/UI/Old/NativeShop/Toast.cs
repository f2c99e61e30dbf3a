using UnityEngine;
using System;

// A short message that the phone shows over the game for a while.
public class Toast
{
	public static void Show(string text, float seconds)
	{
		AndroidUtil.RunOnUiThread(new Action(() => {
			AndroidUtil.GetClass("com.lantevan.zf3d.Widget.Toast").CallStatic("Show", AndroidUtil.acitivity, text, Mathf.RoundToInt(seconds * 1000f));
		}));
	}
}
