/*
 * Headshot banner popup. One Show places it at a fixed spot near the screen centre. The other
 * places it at a world position's projected screen point. Both play the headshot sound, and Update
 * destroys the banner once more than delay seconds of unscaled time have passed.
 */
using System;
using UnityEngine;

public class GameMenuHeadshotEffect : MonoBehaviour
{
	/// <summary>
	/// Has no initializer, so it comes from the prefab or is 0. At 0 the banner is removed on the
	/// first frame with a positive time step.
	/// </summary>
	public float delay;

	private float timer;

	private bool isHiding;

	public static bool Show()
	{
		Transform transform = UnityEngine.Object.Instantiate(PrefabResources.Get("UI/GameHeadshotEffect")) as Transform;
		UIRoot component = GameMenu.INSTANCE.GetComponent<UIRoot>();
		float num = (float)component.activeHeight / (float)Screen.height;
		float num2 = (float)Screen.width * num;
		float num3 = (float)Screen.height * num;
		transform.parent = GameMenu.INSTANCE.effect2PanelTrans;
		transform.localPosition = new Vector3(0f, 30f, 0f);
		transform.localScale = Vector3.one;
		transform.gameObject.SetActive(true);
		AudioManager.INSTANCE.Play("Gun/headshot");
		return true;
	}

	public static bool Show(Vector3 worldPos)
	{
		Transform transform = UnityEngine.Object.Instantiate(PrefabResources.Get("UI/GameHeadshotEffect")) as Transform;
		// Offsets the viewport point from the screen centre and scales it into UI units by active
		// height over screen height. For example, viewport (0.5, 0.75) with UI height 640 lands at
		// y=160.
		Vector3 a = GameCameraController.INSTANCE.sceneCamera.WorldToViewportPoint(worldPos) - new Vector3(0.5f, 0.5f, 0f);
		UIRoot component = GameMenu.INSTANCE.GetComponent<UIRoot>();
		float num = (float)component.activeHeight / (float)Screen.height;
		float num2 = (float)Screen.width * num;
		float num3 = (float)Screen.height * num;
		Vector3 localPosition = new Vector3(num2 * a.x, num3 * a.y, 0f);
		transform.parent = GameMenu.INSTANCE.effect2PanelTrans;
		transform.localPosition = localPosition;
		transform.localScale = Vector3.one;
		transform.gameObject.SetActive(true);
		AudioManager.INSTANCE.Play("Gun/headshot");
		return true;
	}

	private void Update()
	{
		this.timer += Time.unscaledDeltaTime;
		// The check is strict, so the banner stays through a frame where timer exactly equals
		// delay.
		if (this.timer > this.delay && !this.isHiding)
		{
			this.isHiding = true;
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
