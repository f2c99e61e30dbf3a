// Stand-in for NGUI's NGUIMath: the helpers the game calls.
using UnityEngine;

public static class NGUIMath
{
	// the same angle in degrees, between -180 and 180
	public static float WrapAngle(float angle)
	{
		angle = Mathf.Repeat(angle + 180f, 360f) - 180f;
		return angle == -180f ? 180f : angle;
	}
}
