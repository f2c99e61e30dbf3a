using UnityEngine;

namespace C_SCREEN_EFFECT{
	//爆炸气浪: 在气流相机(Water层)里从0扩到maxScale 放完销毁
	public class BombWaveControl : MonoBehaviour{
		public float maxScale = 1;
		public float totalDuration = 1;
		private float time;

		public void Init(Vector3 pos,float scale,float duration){
			transform.position = pos;
			maxScale = scale;
			totalDuration = duration;
			time = 0;
			transform.localScale = Vector3.zero;
		}
		void Update(){
			time+=Time.deltaTime;
			float percent = totalDuration>0?Mathf.Clamp01(time/totalDuration):1;
			transform.localScale = Vector3.one*(maxScale*percent);
			if(percent>=1){
				Destroy(gameObject);
			}
		}
	}
}
