using UnityEngine;

public enum GunFileReadState
{
	/// <summary>
	/// States are ordered from start to end, with NULL last.
	/// </summary>
	READ_STATE_START,				// 开始
	READ_STATE_NEWGUN_ORIG_DATA,	// 新枪原始数据 
	READ_STATE_NEW_STRONG_LEVEL_STOCK,	// 新枪强化等级的枪托
	READ_STATE_AMMO,				// 弹药
	READ_STATE_BARREL,				// 枪管
	READ_STATE_MUZZLE,				// 枪口
	READ_STATE_SCOP,				// 瞄准镜
	READ_STATE_CLIP,				// 弹夹
	SKIP_N_LINE,
	NULL							// 结束
}
