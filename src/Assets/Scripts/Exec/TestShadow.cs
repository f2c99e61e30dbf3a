/*
 * Drives custom-shader parameters on this object's child materials and tweens the object between
 * six fixed poses. Each frame it shifts `_OffsetX`/`_OffsetY` on "meldarex/meldarex-Shadow"
 * materials by the object's local rotation, so the shadow moves as the object turns. SetAcc sets
 * `_PatternColor` on "meldarex/meldarex-Light" materials to one of six colours. Show(index)
 * applies that colour and tweens position, rotation and scale to the pose at the same index, and
 * Show1 to Show6 map to indices 0 to 5. Both material lists are filled lazily on first use and
 * then reused.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestShadow : MonoBehaviour {

	/// <summary>
	/// Base shader offsets at zero rotation; the rotation terms are subtracted from them.
	/// </summary>
	private const float startOffsetX = 0.2f;
	private const float startOffsetY = 0.15f;

	private TweenPosition posTweener;
	private TweenRotation rotTweener;
	private TweenScale scaleTweener;
	
	/// <summary>
	/// Only the y angle counts here: a wrapped y of -20 gives _OffsetX = 0.2 - 0.01 * (-20) = 0.4.
	/// </summary>
	public Vector3 rotMulX = new Vector3(0,0.01f,0);
	/// <summary>
	/// The x and y angles each weigh 0.0015: wrapped angles (10, -20, 0) give _OffsetY = 0.15 -
	/// (0.015 - 0.03) = 0.165.
	/// </summary>
	public Vector3 rotMulY = new Vector3(0.0015f,0.0015f,0);

	List<Material> shadowMats = new List<Material>();
	List<Material> lightMats = new List<Material>();

	List<Renderer> bulletRenderers = new List<Renderer>();
	List<Vector3> bulletPoses = new List<Vector3>();
	List<Quaternion> bulletQuats = new List<Quaternion>();

	/// <summary>
	/// Indexed directly by SetAcc, so an index outside 0 to 5 throws IndexOutOfRangeException.
	/// </summary>
	Color[] accColor = new Color[]{
		new Color(1,0,0),new Color(0,1,0),new Color(0,0,1),
		new Color(1,1,0),new Color(1,0,1),new Color(0,1,1),
	};

	void Awake(){
		ImmersiveMode.AddCurrentActivity();
	}
	// Update is called once per frame
	void Update () {
		// Renderer.materials returns per-renderer instances, so the offsets change only this
		// object. If no child uses the shadow shader, the list stays empty and this scan runs
		// again every frame.
		if(shadowMats.Count <= 0){
			Renderer[] allRenderers = gameObject.GetComponentsInChildren<Renderer>();
			for(int i = 0;i < allRenderers.Length;i++){
				if(allRenderers[i].name.ToLower().Contains("bullet")){
					bulletRenderers.Add(allRenderers[i]);
				}

				Material[] mats = allRenderers[i].materials;
				for(int j = 0;j < mats.Length;j++){
					if(mats[j].shader.name.Equals("meldarex/meldarex-Shadow")){
						shadowMats.Add(mats[j]);
					}
				}
			}
		}

		if(shadowMats.Count > 0){
			for(int k = 0;k < shadowMats.Count;k++){
				Vector3 eular = transform.localEulerAngles;
				eular.x = CommonTools.WrapAngle(eular.x);
				eular.y = CommonTools.WrapAngle(eular.y);
				eular.z = CommonTools.WrapAngle(eular.z);

				// Every cached shadow material receives the same two offsets, computed from the
				// wrapped local Euler angles.
				shadowMats[k].SetFloat("_OffsetX",startOffsetX - Vector3.Dot(rotMulX,eular));
				shadowMats[k].SetFloat("_OffsetY",startOffsetY - Vector3.Dot(rotMulY,eular));
			}
		}
	}

	public void SetAcc(int index){
		// Light materials are collected on the first SetAcc call and reused after that.
		if(lightMats.Count <= 0){
			Renderer[] allRenderers = gameObject.GetComponentsInChildren<Renderer>();
			for(int i = 0;i < allRenderers.Length;i++){
				Material[] mats = allRenderers[i].materials;
				for(int j = 0;j < mats.Length;j++){
					if(mats[j].shader.name.Equals("meldarex/meldarex-Light")){
						lightMats.Add(mats[j]);
					}
				}
			}
		}
		
		if(lightMats.Count > 0){
			for(int k = 0;k < lightMats.Count;k++){
				lightMats[k].SetColor("_PatternColor",accColor[index]);
			}
		}
	}

	void OnDrawGizmos(){
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(transform.position,0.1f);
	}

	public void Show1(){
		Show(0);
	}
	public void Show2(){
		Show(1);
	}
	public void Show3(){
		Show(2);
	}
	public void Show4(){
		Show(3);
	}
	public void Show5(){
		Show(4);
	}
	public void Show6(){
		Show(5);
	}

	public void Show(int index){
		string gunName = transform.name;
		gunName = gunName.Split('_')[0];
		// The string holds six space-separated groups of nine numbers. Show reads [index,0],
		// [index,1] and [index,2] as the position, Euler rotation and scale targets.
		Vector3[,] posArray = GunAccPosition.Load("1,0,1.610291,0,50.00001,0,1,1,1 2.2,0,1.5,350.0001,320.0001,5.000011,1,1,1 1.6,0,1.5,30,0,0,1,1,1 1.675789,0,1.610291,0,0,0,1,1,1 1.675789,0,1.5,300,350.0001,10.00002,1,1,1 1.9,0,1.6,40.00044,350.0001,358.0002,1,1,1 ");

		SetAcc(index);


		// The three tweeners are looked up and configured once, on the first Show. TweenPosition,
		// TweenRotation and TweenScale must sit on this same GameObject.
		if(posTweener == null){
			float inSpeed = 2f;
			float inShakeTime = 0;
			posTweener = GetComponent<TweenPosition>();
			rotTweener = GetComponent<TweenRotation>();
			scaleTweener = GetComponent<TweenScale>();
			
			posTweener.dampLog = inSpeed;
			posTweener.dampShakTimes = inShakeTime;
			rotTweener.dampLog = inSpeed;
			rotTweener.dampShakTimes = inShakeTime;
			scaleTweener.dampLog = inSpeed;
			scaleTweener.dampShakTimes = inShakeTime;
		}

		// Each tween starts from the current transform, so a Show during a running tween continues
		// from wherever the object is.
		posTweener.from = transform.localPosition;
		posTweener.to = posArray[index,0];

		rotTweener.from = transform.localEulerAngles;
		rotTweener.to = posArray[index,1];

		scaleTweener.from = transform.localScale;
		scaleTweener.to = posArray[index,2];

		// Factor and start are reset before Play so each Show restarts the tween from the new from
		// and to values.
		posTweener.ResetFactor();
		posTweener.ResetStart();
		posTweener.Play(true);
		
		rotTweener.ResetFactor();
		rotTweener.ResetStart();
		rotTweener.Play(true);
		
		scaleTweener.ResetFactor();
		scaleTweener.ResetStart();
		scaleTweener.Play(true);
	}
}
