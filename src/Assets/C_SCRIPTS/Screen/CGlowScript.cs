using UnityEngine;

namespace C_SCREEN_EFFECT{
	//发光 挂在ScreenEffect包含的最上层相机上 ScreenEffect用enabled开关它 (Unity里用glowMat画模糊的发光)
	public class CGlowScript : MonoBehaviour{
		public static CGlowScript INSTANCE;

		void Awake(){
			INSTANCE = this;
		}
		void OnDestroy(){
			if(INSTANCE == this){
				INSTANCE = null;
			}
		}
	}
}
