namespace C_SCREEN_EFFECT{
	//播放BloomCurve: 打开发光 按曲线设置ScreenEffect的发光参数 放完关闭
	public class BloomPlayer{
		private BloomCurve curve;
		private float time;

		public void PlayCurve(ScreenEffect effect,BloomCurve fcurve){
			curve = fcurve;
			time = 0;
			effect.bloomBlurIterations = curve.blurIterations;
			effect.EnableBloom();
			Apply(effect);
		}
		public void Update(ScreenEffect effect,float deltaTime){
			if(curve == null){
				return;
			}
			time+=deltaTime;
			if(time>=curve.duration){
				curve = null;
				effect.DisableBloom();
				return;
			}
			Apply(effect);
		}
		private void Apply(ScreenEffect effect){
			float percent = curve.duration>0?time/curve.duration:1;
			effect.bloomBlurSpread = curve.spread.Evaluate(percent);
			effect.bloomMultiplier = curve.multiplier.Evaluate(percent);
		}
	}
}
