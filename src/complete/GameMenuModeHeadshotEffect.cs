using System;
using UnityEngine;

// 模式暴头数量: 这一关里的暴头数 每次暴头显示 "x数量" delay秒内淡出
public class GameMenuModeHeadshotEffect : MonoBehaviour
{
	public UILabel label;

	public float delay = 1.5f;

	private static GameMenu countedMenu;

	private static int headshotCount;

	private float timer;

	public static int HeadshotCount
	{
		get
		{
			if (countedMenu != GameMenu.INSTANCE)
			{
				countedMenu = GameMenu.INSTANCE;
				headshotCount = 0;
			}
			return headshotCount;
		}
	}

	public static void Show()
	{
		headshotCount = HeadshotCount + 1;
		Transform transform = UnityEngine.Object.Instantiate(PrefabResources.Get("UI/GameModeHeadshotEffect")) as Transform;
		transform.GetComponent<GameMenuModeHeadshotEffect>().label.text = "x" + headshotCount;
		transform.parent = GameMenu.INSTANCE.effect2PanelTrans;
		transform.localPosition = new Vector3(-150f, 125f, 0f);
		transform.localScale = Vector3.one;
		transform.gameObject.SetActive(true);
	}

	private void Update()
	{
		this.timer += Time.unscaledDeltaTime;
		this.label.alpha = 1f - Mathf.Clamp01(this.timer / this.delay);
		if (this.timer >= this.delay)
		{
			base.gameObject.SetActive(false);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
