namespace C_SCREEN_EFFECT{
	//NOMESH: 不用屏幕特效 相机直接画到屏幕; 其余按画质缩放渲染纹理(High 1 Middle 0.86 Low 0.7)
	public enum ScreenQuality{
		NOMESH,
		Low,
		Middle,
		High
	}
}
