using UnityEngine;

/// <summary>
/// 游戏摄像机-镜头晃动
/// </summary>
public enum GameCameraRotType
{
	/// <summary>
	/// ROTBODY is 0 and the default value.
	/// </summary>
	ROTBODY,//身体旋转
	ROTCAMERA//摄像机挂节点旋转
}
