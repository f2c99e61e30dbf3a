/*
 * Kill-streak medal popup. Show loads a prefab chosen by the kill count and records the streak.
 * Update spawns a gold burst of killCount coins after 0.3 seconds and destroys the popup after
 * delay seconds. Both timings use unscaled time.
 */
using System;
using UnityEngine;

public class GameMenuContinuousKillEffect : MonoBehaviour
{
	private const float coinDelay = 0.3f;

	public float delay = 2f;

	private int killCount = 3;

	public static int cashReward = 0;

	private bool isCoinShown;

	private float timer;

	private bool isHiding;

	/// <summary>
	/// The prefab path ends in the count, so a "GameContinuousKill" prefab must exist for every
	/// count passed in. Streaks of 3 or fewer count as treble, 4 to 5 as quintuple, and higher as
	/// merciless. The count is added to the shared cash reward.
	/// </summary>
	public static bool Show(int count)
	{
		Transform transform = UnityEngine.Object.Instantiate(PrefabResources.Get("UI/GameContinuousKill" + count)) as Transform;
		transform.GetComponent<GameMenuContinuousKillEffect>().killCount = count;
		transform.parent = GameMenu.INSTANCE.effect2PanelTrans;
		transform.localPosition = new Vector3(150f, 175f, 0f);
		transform.localScale = Vector3.one;
		transform.gameObject.SetActive(true);
		AudioManager.INSTANCE.Play("Effect/medal");
		if (count <= 3)
		{
			Profile.trebleKillCount++;
		}
		else if (count <= 5)
		{
			Profile.quintupleKillCount++;
		}
		else
		{
			Profile.mercilessKillCount++;
		}
		GameMenuContinuousKillEffect.cashReward += count;
		return true;
	}

	/// <summary>
	/// Places the popup where worldPos appears on screen and adds the count to the stage score
	/// instead of the profile counters.
	/// </summary>
	public static bool Show(Vector3 worldPos, int count)
	{
		Transform transform = UnityEngine.Object.Instantiate(PrefabResources.Get("UI/GameContinuousKill" + count)) as Transform;
		Vector3 a = GameCameraController.INSTANCE.sceneCamera.WorldToViewportPoint(worldPos) - new Vector3(0.5f, 0.5f, 0f);
		UIRoot component = GameMenu.INSTANCE.GetComponent<UIRoot>();
		// Converts pixels to UI units using the root's active height. For example, an active
		// height of 640 on a 1280x720 screen gives a factor of about 0.889, so the UI width is
		// about 1138. A viewport offset of (0.25, 0) then lands at x of about 284.
		float num = (float)component.activeHeight / (float)Screen.height;
		float num2 = (float)Screen.width * num;
		float num3 = (float)Screen.height * num;
		Vector3 localPosition = new Vector3(num2 * a.x, num3 * a.y, 0f);
		transform.GetComponent<GameMenuContinuousKillEffect>().killCount = count;
		transform.parent = GameMenu.INSTANCE.effect2PanelTrans;
		transform.localPosition = localPosition;
		transform.localScale = Vector3.one;
		transform.gameObject.SetActive(true);
		Debug.Log(count);
		StgZombieBornDealer.actScore += count;
		return true;
	}

	private void Update()
	{
		this.timer += Time.unscaledDeltaTime;
		// The burst always appears at (150, 175) on the parent panel, whichever overload placed
		// the popup.
		if (!this.isCoinShown && this.timer >= 0.3f)
		{
			this.isCoinShown = true;
			GameUIGoldBoomEffect.Show(base.transform.parent, this.killCount, new Vector3(150f, 175f, 0f));
		}
		if (this.timer >= this.delay && !this.isHiding)
		{
			this.isHiding = true;
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
