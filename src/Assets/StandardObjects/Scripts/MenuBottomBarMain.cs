using UnityEngine;

public class MenuBottomBarMain : MenuAbs
{
	public UIPanel panel;
	public TweenUIPanel panelTweener;
	public TweenPosition posTweener;

	public GameObject taskTipObj;

	public void WeaponsClick()
	{
		Menu.INSTANCE.mMain.Hide();
		Hide();
		Menu.INSTANCE.mBg.Show();
		Menu.INSTANCE.mArsenal.ShowWeapons(ProfileGunConfigs.GetGunType(Profile.Gun1Name));
		AudioManager.INSTANCE.Play("UI/button1");
	}

	public void ItemsClick()
	{
		Menu.INSTANCE.mMain.Hide();
		Hide();
		Menu.INSTANCE.mBg.Show();
		Menu.INSTANCE.mArsenal.ShowItems();
		AudioManager.INSTANCE.Play("UI/button1");
	}

	public void DailyTaskClick()
	{
		Menu.INSTANCE.mDailyTask.Show();
		AudioManager.INSTANCE.Play("UI/button2");
	}

	public override void Show()
	{
		gameObject.SetActive(true);
		panelTweener.from = 0;
		panelTweener.to = 1;
		panelTweener.ResetFactor();
		panelTweener.ResetStart();
		panelTweener.eventReceiver = gameObject;
		panelTweener.callWhenFinished = "ShowEnd";
		panelTweener.Play(true);

		posTweener.from = new Vector3(0f, -100f, 0);
		posTweener.to = new Vector3(0f, 0, 0);
		posTweener.ResetFactor();
		posTweener.ResetStart();
		posTweener.Play(true);
	}

	public override void Hide()
	{
		panelTweener.from = panel.alpha;
		panelTweener.to = 0;
		panelTweener.ResetFactor();
		panelTweener.ResetStart();
		panelTweener.eventReceiver = gameObject;
		panelTweener.callWhenFinished = "HideEnd";
		panelTweener.Play(true);

		posTweener.from = transform.localPosition;
		posTweener.to = new Vector3(0f, -100f, 0);
		posTweener.ResetFactor();
		posTweener.ResetStart();
		posTweener.Play(true);
	}

	public void ShowEnd()
	{
		if (showEndDelegate != null)
		{
			showEndDelegate(this);
		}
	}

	public void HideEnd()
	{
		gameObject.SetActive(false);
		if (hideEndDelegate != null)
		{
			hideEndDelegate(this);
		}
	}

	void Update()
	{
		taskTipObj.SetActive(MenuDailyTask.canReward());
	}
}
