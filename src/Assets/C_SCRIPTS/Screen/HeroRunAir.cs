using UnityEngine;

namespace C_SCREEN_EFFECT{
	//英雄冲刺时气流相机前的风 ScreenEffect只创建一次 每次Play显示duration秒后隐藏
	public class HeroRunAir : MonoBehaviour{
		public float duration = 1;
		private float time;
		private float playDuration;

		public void Play(){
			Play(duration);
		}
		public void Play(float fduration){
			playDuration = fduration;
			time = 0;
			gameObject.SetActive(true);
		}
		void Update(){
			time+=Time.deltaTime;
			if(time>=playDuration){
				gameObject.SetActive(false);
			}
		}
	}
}
