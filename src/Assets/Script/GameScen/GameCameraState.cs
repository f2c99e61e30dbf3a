using UnityEngine;

public enum GameCameraState
{
	/// <summary>
	/// NORMAL is 0 and the default state.
	/// </summary>
	NORMAL,//正常姿态
	LAYDOWN,//卧倒
	GROUND,//趴下 
	STANDUP,//起立
}
