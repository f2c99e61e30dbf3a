/*
 * Floating "+N" coin popup. Show instantiates it on the effect panel. Start credits the cash and
 * spawns a gold burst. Update destroys the popup after delay seconds of unscaled time.
 */
using System;
using UnityEngine;

public class GameMenuAddCoinEffect : MonoBehaviour
{
	public UILabel label;

	public float delay = 1.5f;

	private int count;

	private bool isAdd;

	private float timer;

	public static void Show(int count, bool isAdd)
	{
		Transform transform = UnityEngine.Object.Instantiate(PrefabResources.Get("UI/GameAddCoin")) as Transform;
		GameMenuAddCoinEffect component = transform.GetComponent<GameMenuAddCoinEffect>();
		component.count = count;
		component.isAdd = isAdd;
		transform.parent = GameMenu.INSTANCE.effect2PanelTrans;
		transform.localPosition = new Vector3(120f, 0f, 0f);
		transform.localScale = Vector3.one;
		transform.gameObject.SetActive(true);
	}

	private void Start()
	{
		this.label.text = "+" + this.count;
		if (this.isAdd)
		{
			Profile.UpdateCash(this.count);
		}
		// One coin per 15 cash, kept between 2 and 20. For example, 45 gives 3, 10 gives 2, and
		// 600 gives 20.
		GameUIGoldBoomEffect.Show(base.transform.parent, Mathf.Clamp(this.count / 15, 2, 20), new Vector3(0f, 0f, 0f));
	}

	private void Update()
	{
		this.timer += Time.unscaledDeltaTime;
		if (this.timer >= this.delay)
		{
			base.gameObject.SetActive(false);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
