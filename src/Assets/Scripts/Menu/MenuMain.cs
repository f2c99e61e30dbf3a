using UnityEngine;

public class MenuMain : MenuAbs
{
	public const int MTag = 0;

	public static bool isShown = false;

	public UIPanel panel;
	public TweenUIPanel panelTweener;

	public MenuMainPromotion mPromotion;
	public GameObject promotionBtnObj;

	public override int TAG
	{
		get { return MTag; }
	}

	public void CheckPromotion()
	{
		promotionBtnObj.SetActive(WeekendPromotionData.RemainSeconds() >= 0);
	}

	public override void Show()
	{
		Menu.SetTouchable(false);
		isShown = true;
		gameObject.SetActive(true);
		panelTweener.from = 0f;
		panelTweener.to = 1f;
		panelTweener.ResetFactor();
		panelTweener.ResetStart();
		panelTweener.eventReceiver = gameObject;
		panelTweener.callWhenFinished = "ShowEnd";
		panelTweener.Play(true);
		Menu.INSTANCE.mTopbar.backBtn.SetActive(false);
		CheckPromotion();
	}

	public override void Hide()
	{
		isShown = false;
		panelTweener.from = panel.alpha;
		panelTweener.to = 0f;
		panelTweener.ResetFactor();
		panelTweener.ResetStart();
		panelTweener.eventReceiver = gameObject;
		panelTweener.callWhenFinished = "HideEnd";
		panelTweener.Play(true);
		Menu.INSTANCE.mTopbar.backBtn.SetActive(true);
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

	public override void BackClick()
	{
		AndroidExitBox.Show();
	}

	public void StartClick()
	{
		Hide();
		Menu.INSTANCE.mBottomBar.bMain.Hide();
		Menu.INSTANCE.mFirstpage.Show();
		Menu.INSTANCE.mBottomBar.bFirstpage.Show();
		AudioManager.INSTANCE.Play("UI/button1");
	}

	public void SettingsClick()
	{
		Menu.INSTANCE.mSettings.Show();
		AudioManager.INSTANCE.Play("UI/button2");
	}

	public void PromotionClick()
	{
		mPromotion.Show();
		AudioManager.INSTANCE.Play("UI/button2");
	}

	public void DailyOfferClick()
	{
		Menu.INSTANCE.mDailyOffer.Show();
		AudioManager.INSTANCE.Play("UI/button2");
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && Menu.isTouchable && !Constants.isTutorial && Menu.INSTANCE.currentMenuTag == MTag)
		{
			if (MessageBox.INSTANCE.rootObj.activeSelf)
			{
				MessageBox.INSTANCE.BackClick();
			}
			else
			{
				BackClick();
			}
		}
	}
}
