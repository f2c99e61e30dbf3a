/*
 * Runs a one-shot camera focus shot. Show records the main scene camera's pose, hides the game
 * menu and switches from the game cameras to this object's own cameras. Update moves this object
 * from that recorded pose to its own starting pose over maxTime, then drifts the focus camera
 * forward for exitDelay. Finally it restores the menu and game cameras, fires endDelegate and
 * destroys itself.
 */
using UnityEngine;

public class CameraFocusTarget : StgPrefabAbs 
{
	// 正常模式下摄像机,炮镜摄像机
	public Camera sceneCamera;	
	public Camera gunCamera;
	private Vector3 targetPos = Vector3.zero;
	private Quaternion targetQuat = Quaternion.identity;
	private Vector3 startPos = Vector3.zero;
	private Quaternion startQuat = Quaternion.identity;
	// 过渡时间
	public float maxTime = 1.0f;
	// 退出延时
	public float exitDelay = 1.0f;
	float timer = 0;

	public override void Show ()
	{
		// 初始化timer
		timer = 0;
		// 获取目标位置
		targetPos = transform.position;
		targetQuat = transform.rotation;
		// 获取主摄像机位置
		startPos = GameCameraController.INSTANCE.sceneCamera.transform.position;
		startQuat = GameCameraController.INSTANCE.sceneCamera.transform.rotation;
		Refresh();
		GameMenu.INSTANCE.SetVisible(false);
		GameCameraController.INSTANCE.sceneCamera.enabled = false;
		GameCameraController.INSTANCE.gunCamera.enabled = false;
		sceneCamera.enabled = true;
		gunCamera.enabled = true;
	}
	
	void Update()
	{
		timer += Time.unscaledDeltaTime * RealTimeScale.timeScale;
		// The total run is maxTime plus exitDelay of unscaled time multiplied by
		// RealTimeScale.timeScale, so 2 seconds with the defaults.
		if (timer >= maxTime + exitDelay) 
		{
			GameMenu.INSTANCE.SetVisible(true);
			GameCameraController.INSTANCE.sceneCamera.enabled = true;
			GameCameraController.INSTANCE.gunCamera.enabled = true;
			sceneCamera.enabled = false;
			gunCamera.enabled = false;
			if(this.endDelegate != null)
			{
				this.endDelegate();
			}
			Destroy(this.gameObject);
		} 
		else if (timer >= maxTime)
		{
			// Hold phase: the focus scene camera moves forward along its own z axis at 2 units per
			// scaled second.
			sceneCamera.transform.Translate(0, 0, Time.unscaledDeltaTime * RealTimeScale.timeScale * 2, Space.Self);
		}
		else
		{
			Refresh();
		}
	}
	
	void Refresh()
	{
		// For example, timer 0.25 with maxTime 1 puts this object a quarter of the way from the
		// recorded camera pose to the target pose.
		float percent = Mathf.Clamp01(timer / maxTime);
		transform.position = Vector3.Lerp(startPos, targetPos, percent);
		transform.rotation = Quaternion.Slerp(startQuat, targetQuat, percent);
	}
}
