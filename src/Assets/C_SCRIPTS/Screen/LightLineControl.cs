using UnityEngine;

namespace C_SCREEN_EFFECT{
	//一道扭曲光线: 从from到to 截面半径radius(y再乘yScale) (speed 流动速度 tensity 强度 给材质) 持续duration后销毁
	public class LightLineControl : MonoBehaviour{
		public Vector3 from;
		public Vector3 to;
		public Vector2 radius;
		public float yScale;
		public float speed;
		public float tensity;
		public float duration;
		private float time;

		public void Init(Vector3 ffrom,Vector3 fto,Vector2 fradius,float fyScale,float fspeed,float ftensity,Vector3 upDir,float fduration){
			from = ffrom;
			to = fto;
			radius = fradius;
			yScale = fyScale;
			speed = fspeed;
			tensity = ftensity;
			duration = fduration;
			time = 0;
			Vector3 dir = to-from;
			transform.position = (from+to)*0.5f;
			transform.rotation = Quaternion.LookRotation(dir,upDir);
			transform.localScale = new Vector3(radius.x,radius.y*yScale,dir.magnitude);
		}
		void Update(){
			time+=Time.deltaTime;
			if(time>=duration){
				Destroy(gameObject);
			}
		}
	}
}
