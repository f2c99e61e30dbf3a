using UnityEngine;

namespace C_SCREEN_EFFECT{
	//ScreenEffect.CreateAirEffect 的参数 各气流效果只读它用到的部分
	public class AirEffectParams{
		public Vector3 pos;
		public Quaternion rotation;
		public float scale;
		public Vector3 scaleV3;
		public float duration;
		public Transform tranform;
		//光线
		public Vector3 From;
		public Vector3 To;
		public Vector2 radius;
		public float yScale;
		public float speed;
		public float tensity;
		public Vector3 upDir;

		private static AirEffectParams _one = new AirEffectParams();
		//共用的一份 每次取出时恢复默认值
		public static AirEffectParams One{
			get{
				_one.pos = Vector3.zero;
				_one.rotation = Quaternion.identity;
				_one.scale = 1;
				_one.scaleV3 = Vector3.one;
				_one.duration = 1;
				_one.tranform = null;
				_one.From = Vector3.zero;
				_one.To = Vector3.zero;
				_one.radius = new Vector2(1,0.2f);
				_one.yScale = 0.5f;
				_one.speed = 1;
				_one.tensity = 1;
				_one.upDir = Vector3.up;
				return _one;
			}
		}
	}
}
