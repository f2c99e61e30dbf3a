using UnityEngine;

public enum GunAccessType
{
	/// <summary>
	/// Stock is 0; values follow declaration order.
	/// </summary>
	Stock,          // 弹托
    Muzzle,          // 枪口
    Ammo,         // 弹药
    Barrel,         // 枪管
    Scope,          // 瞄准镜
    Clip           // 弹夹
}
