using UnityEngine;

public enum ZombieAudioType
{
	/// <summary>
	/// WANDER is first, so it is the default value.
	/// </summary>
	WANDER,				// 漫游/无状态
	HIT,			 	// 受击
	APPEAR,				// 出现
	WALK,				// 走动
	APPROACH,			// 接近
	ATTACK				// 攻击
}
