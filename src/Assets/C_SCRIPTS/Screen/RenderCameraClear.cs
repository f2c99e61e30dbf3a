using UnityEngine;

namespace C_SCREEN_EFFECT{
	//挂在ScreenEffect的渲染相机上: Unity里在它画屏幕网格之前清屏; 这里什么都不画 没有要保存的值
	public class RenderCameraClear : MonoBehaviour{
	}
}
