using UnityEngine;
using System;

// Android's immersive full screen: the phone hides its status and navigation bars over the game's activity.
public class ImmersiveMode
{
	public static void AddCurrentActivity()
	{
		AndroidUtil.RunOnUiThread(new Action(() => {
			AndroidUtil.GetClass("com.lantevan.zf3d.util.ImmersiveMode").CallStatic("AddCurrentActivity", AndroidUtil.acitivity);
		}));
	}
}
