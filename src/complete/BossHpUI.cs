/*
 * Boss health bar panel held as a lazily created singleton. The first INSTANCE access instantiates
 * the prefab under the game menu's controller. SetBoss then binds the blood view to the boss, and
 * Show or Dismiss only toggles the panel's active state.
 */
using System;
using UnityEngine;

public class BossHpUI : MonoBehaviour
{
	private const string prefabPath = "Prefabs/UI/BossHP";

	public GameMenuBossBloodView bloodView;

	public ZombieAbs bossObj;

	public Camera cam;

	public BossInterface bossInterface;

	private Transform boss;

	public static BossHpUI _INSTANCE;

	public static BossHpUI INSTANCE
	{
		get
		{
			// Created on first access and reused afterwards. The transform is reset so the panel
			// sits at its parent's origin with unit scale.
			if (BossHpUI._INSTANCE == null)
			{
				Transform transform = UnityEngine.Object.Instantiate(Resources.Load<Transform>("Prefabs/UI/BossHP")) as Transform;
				BossHpUI._INSTANCE = transform.gameObject.GetComponent<BossHpUI>();
				transform.parent = GameMenu.INSTANCE.gameController.transform;
				transform.localRotation = Quaternion.identity;
				transform.localPosition = Vector3.zero;
				transform.localScale = Vector3.one;
			}
			return BossHpUI._INSTANCE;
		}
	}

	/// <summary>
	/// The boss transform is always stored. The blood view and bossInterface are bound only when
	/// the ZombieAbs on that transform also implements BossInterface. Otherwise an error is logged
	/// and the previous binding stays.
	/// </summary>
	public void SetBoss(Transform bossTrans)
	{
		this.boss = bossTrans;
		ZombieAbs component = bossTrans.GetComponent<ZombieAbs>();
		if (component is BossInterface)
		{
			this.bossObj = component;
			this.bloodView.boss = (component as BossInterface);
			this.bossInterface = (component as BossInterface);
		}
		else
		{
			Debug.LogError("Failed");
		}
	}

	private void Start()
	{
	}

	public void Show()
	{
		base.gameObject.SetActive(true);
	}

	public void Dismiss()
	{
		base.gameObject.SetActive(false);
	}
}
