using UnityEngine;

namespace C_SCREEN_EFFECT{
	//一段发光: 在duration内 扩散和强度按曲线(0~1的时间)变化
	[System.Serializable]
	public class BloomCurve{
		public string name;
		public float duration = 1;
		public int blurIterations = 1;
		public AnimationCurve spread;
		public AnimationCurve multiplier;
	}
}
