using UnityEngine;

public enum ReverseType
{
	/// <summary>
	/// No_Reverse is 0 and the default value.
	/// </summary>
	No_Reverse,							// 无反向
	Mirror_Reverse,						// 镜像反向
	Target_Reverse,						// 轴心反向
	Mirror_Reverse_TwoFuction,			// 两函数镜像反向
	Target_Reverse_TwoFuction			// 两函数轴心反向
}
