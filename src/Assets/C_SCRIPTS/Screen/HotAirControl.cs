using UnityEngine;

namespace C_SCREEN_EFFECT{
	//热气: 停在一个位置(或跟着一个物体) 持续duration后销毁
	public class HotAirControl : MonoBehaviour{
		public float duration;
		private float time;

		public void Init(Vector3 pos,Vector3 scale,float fduration,Transform follow = null){
			transform.parent = follow;
			transform.position = pos;
			transform.localScale = scale;
			duration = fduration;
			time = 0;
		}
		void Update(){
			time+=Time.deltaTime;
			if(time>=duration){
				Destroy(gameObject);
			}
		}
	}
}
