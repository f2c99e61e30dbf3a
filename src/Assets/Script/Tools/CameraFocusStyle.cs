using UnityEngine;

public enum CameraFocusStyle
{
	/// <summary>
	/// Values are explicit, so reordering members does not change them.
	/// </summary>
	LINEAR = 0, // 线性
	ROTATE = 1, // 旋转
	CUSTOM_POSITION_VALUE = 2, // 自定义位置数值
	CUSTOM_POSITION_PERCENT = 3, // 自定义位置百分比
	CUSTOM_ROTATION_VALUE = 4, // 自定义旋转值
}
