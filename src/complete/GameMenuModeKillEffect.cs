using System;
using System.Collections.Generic;
using UnityEngine;

// 模式击毙数量: 这一关里击毙的每种僵尸的数量 每次击毙显示 "种类 x数量" delay秒内淡出
public class GameMenuModeKillEffect : MonoBehaviour
{
	public UILabel label;

	public float delay = 1.5f;

	private static GameMenu countedMenu;

	private static Dictionary<string, int> killCounts = new Dictionary<string, int>();

	private float timer;

	public static int KillCount(string typeName)
	{
		if (countedMenu != GameMenu.INSTANCE)
		{
			countedMenu = GameMenu.INSTANCE;
			killCounts.Clear();
		}
		int count;
		killCounts.TryGetValue(typeName, out count);
		return count;
	}

	public static void Show(string typeName)
	{
		int count = KillCount(typeName) + 1;
		killCounts[typeName] = count;
		Transform transform = UnityEngine.Object.Instantiate(PrefabResources.Get("UI/GameModeKillEffect")) as Transform;
		transform.GetComponent<GameMenuModeKillEffect>().label.text = typeName + " x" + count;
		transform.parent = GameMenu.INSTANCE.effect2PanelTrans;
		transform.localPosition = new Vector3(-150f, 175f, 0f);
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
