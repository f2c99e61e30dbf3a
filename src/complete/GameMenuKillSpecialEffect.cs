using System;
using UnityEngine;

// 击毙特殊僵尸的标记: 显示它的名字 delay秒内淡出
public class GameMenuKillSpecialEffect : MonoBehaviour
{
	public UILabel label;

	public float delay = 2f;

	private string zombieName;

	private float timer;

	public static void Show(string zombieName)
	{
		Transform transform = UnityEngine.Object.Instantiate(PrefabResources.Get("UI/GameKillSpecialEffect")) as Transform;
		transform.GetComponent<GameMenuKillSpecialEffect>().zombieName = zombieName;
		transform.parent = GameMenu.INSTANCE.effect2PanelTrans;
		transform.localPosition = new Vector3(0f, 175f, 0f);
		transform.localScale = Vector3.one;
		transform.gameObject.SetActive(true);
		AudioManager.INSTANCE.Play("Effect/medal");
	}

	private void Start()
	{
		this.label.text = this.zombieName.ToUpper();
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
