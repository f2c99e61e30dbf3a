/*
 * Floating "+N" bullet pickup popup. Show instantiates it on the effect panel and plays a sound.
 * Start adds the bullets to the current weapon. Update destroys the popup after delay seconds of
 * unscaled time.
 */
using System;
using UnityEngine;

public class GameMenuAddBulletEffect : MonoBehaviour
{
	public UILabel label;

	public float delay = 1.5f;

	private int count;

	private bool isAdd;

	private float timer;

	public static void Show(int count, bool isAdd)
	{
		Transform transform = UnityEngine.Object.Instantiate(PrefabResources.Get("UI/GameAddBullet")) as Transform;
		GameMenuAddBulletEffect component = transform.GetComponent<GameMenuAddBulletEffect>();
		component.count = count;
		component.isAdd = isAdd;
		transform.parent = GameMenu.INSTANCE.effect2PanelTrans;
		transform.localPosition = new Vector3(120f, 50f, 0f);
		transform.localScale = Vector3.one;
		transform.gameObject.SetActive(true);
		AudioManager.INSTANCE.Play("Effect/medal");
	}

	private void Start()
	{
		// The bullets are added here, on the popup's first frame, and not in Show. Only a popup
		// created with isAdd changes the weapon's ammo.
		this.label.text = "+" + this.count;
		if (this.isAdd)
		{
			HeroController.INSTANCE.weaponController.nowWeapon.currentBullet += this.count;
		}
	}

	private void Update()
	{
		// Unscaled time keeps the popup's lifetime unaffected by slow motion or pause through
		// timeScale.
		this.timer += Time.unscaledDeltaTime;
		if (this.timer >= this.delay)
		{
			base.gameObject.SetActive(false);
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
