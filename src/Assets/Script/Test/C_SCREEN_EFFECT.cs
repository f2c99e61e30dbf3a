using UnityEngine;
namespace C_SCREEN_EFFECT
{
	public enum AirDistortEffect
	{
		/// <summary>
		/// HotAir is first, so it is the default value.
		/// </summary>
		HotAir,
		BombWave,
		LightLine,
		DynamicLightLine,
		DismissCircle
	}
}
