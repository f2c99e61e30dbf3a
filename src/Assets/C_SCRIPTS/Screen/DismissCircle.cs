using UnityEngine;

namespace C_SCREEN_EFFECT{
	//消失的圆圈: 从放置时的大小在duration内缩到0 然后销毁
	public class DismissCircle : MonoBehaviour{
		public float duration;
		private float time;
		private Vector3 startScale;

		public void Play(float fduration){
			duration = fduration;
			time = 0;
			startScale = transform.localScale;
		}
		void Update(){
			time+=Time.deltaTime;
			float percent = duration>0?Mathf.Clamp01(time/duration):1;
			transform.localScale = startScale*(1-percent);
			if(percent>=1){
				Destroy(gameObject);
			}
		}
	}
}
