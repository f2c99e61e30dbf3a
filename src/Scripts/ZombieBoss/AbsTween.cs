using UnityEngine;

/// <summary>
/// 插值工具：每帧以系数t向目标靠近，或按进度t在两端之间
/// </summary>
public abstract class AbsTween
{
	// isLinear: a straight (normalized) lerp instead of the spherical one
	public static Quaternion SLerp(Quaternion from, Quaternion to, float t, bool isLinear = false)
	{
		return isLinear ? Quaternion.Lerp(from, to, t) : Quaternion.Slerp(from, to, t);
	}
}
