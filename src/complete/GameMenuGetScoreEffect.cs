/*
 * Floating score popup. The score is shown as text, and a negative score is coloured red with an
 * NGUI colour tag. One overload places the popup at a world position's screen point and the other
 * at a fixed corner. Update destroys it after delay seconds of unscaled time.
 */
using System;
using UnityEngine;

public class GameMenuGetScoreEffect : MonoBehaviour
{
	public UILabel label;

	public float delay = 2f;

	private float timer;

	private bool isHiding;

	private int score;

	public static bool Show(Vector3 worldPos, int score)
	{
		Transform transform = UnityEngine.Object.Instantiate(PrefabResources.Get("UI/GameGetScoreEffect")) as Transform;
		// The viewport point is shifted so that the screen centre is 0. It is then scaled into UI
		// units by the root's active height over the screen height.
		Vector3 a = GameCameraController.INSTANCE.sceneCamera.WorldToViewportPoint(worldPos) - new Vector3(0.5f, 0.5f, 0f);
		UIRoot component = GameMenu.INSTANCE.GetComponent<UIRoot>();
		float num = (float)component.activeHeight / (float)Screen.height;
		float num2 = (float)Screen.width * num;
		float num3 = (float)Screen.height * num;
		// The popup is nudged 50 units right and 50 up from the projected point, so it sits beside
		// the target.
		Vector3 localPosition = new Vector3(num2 * a.x + 50f, num3 * a.y + 50f, 0f);
		GameMenuGetScoreEffect component2 = transform.GetComponent<GameMenuGetScoreEffect>();
		component2.score = score;
		component2.label.text = score + string.Empty;
		if (score < 0)
		{
			// This overwrites the plain text. NGUI reads "[ff0000]" as a colour code, so the minus
			// sign and digits are drawn red.
			component2.label.text = "[ff0000]" + score;
		}
		transform.parent = GameMenu.INSTANCE.effect2PanelTrans;
		transform.localPosition = localPosition;
		transform.localScale = Vector3.one;
		transform.gameObject.SetActive(true);
		AudioManager.INSTANCE.Play("Effect/medal");
		return true;
	}

	/// <summary>
	/// Fixed placement at (200, 175) on the effect panel, with no world projection.
	/// </summary>
	public static bool Show(int score)
	{
		Transform transform = UnityEngine.Object.Instantiate(PrefabResources.Get("UI/GameGetScoreEffect")) as Transform;
		transform.parent = GameMenu.INSTANCE.effect2PanelTrans;
		transform.localPosition = new Vector3(200f, 175f, 0f);
		transform.localScale = Vector3.one;
		GameMenuGetScoreEffect component = transform.GetComponent<GameMenuGetScoreEffect>();
		component.score = score;
		component.label.text = score + string.Empty;
		if (score < 0)
		{
			component.label.text = "[ff0000]" + score;
		}
		transform.gameObject.SetActive(true);
		AudioManager.INSTANCE.Play("Effect/medal");
		return true;
	}

	private void Update()
	{
		this.timer += Time.unscaledDeltaTime;
		// isHiding makes sure Destroy is requested only once.
		if (this.timer >= this.delay && !this.isHiding)
		{
			this.isHiding = true;
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
