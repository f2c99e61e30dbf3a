using UnityEngine;

public class MenuFirstpage : MenuAbs
{
	public const int MTag = 1;

	public UIPanel panel;
	public TweenUIPanel panelTweener;

	public override int TAG
	{
		get { return MTag; }
	}

	public override void Show()
	{
		Menu.SetTouchable(false);
		gameObject.SetActive(true);
		panelTweener.from = 0f;
		panelTweener.to = 1f;
		panelTweener.ResetFactor();
		panelTweener.ResetStart();
		panelTweener.eventReceiver = gameObject;
		panelTweener.callWhenFinished = "ShowEnd";
		panelTweener.Play(true);
		Menu.INSTANCE.mCameraController.ShowCameraScene();
	}

	public override void Hide()
	{
		panelTweener.from = panel.alpha;
		panelTweener.to = 0f;
		panelTweener.ResetFactor();
		panelTweener.ResetStart();
		panelTweener.eventReceiver = gameObject;
		panelTweener.callWhenFinished = "HideEnd";
		panelTweener.Play(true);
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
		Hide();
		Menu.INSTANCE.mBottomBar.bFirstpage.Hide();
		Menu.INSTANCE.mMain.Show();
		Menu.INSTANCE.mBottomBar.bMain.Show();
	}

	public void ArsenalClick()
	{
		Hide();
		Menu.INSTANCE.mBottomBar.bFirstpage.Hide();
		Menu.INSTANCE.mBg.Show();
		Menu.INSTANCE.mArsenal.Show();
		Menu.INSTANCE.mBottomBar.bArsenal.Show();
		AudioManager.INSTANCE.Play("UI/button1");
	}

	public void UpgradesClick()
	{
		Hide();
		Menu.INSTANCE.mBottomBar.bFirstpage.Hide();
		Menu.INSTANCE.mBg.Show();
		Menu.INSTANCE.mUpgrade.Show();
		Menu.INSTANCE.mBottomBar.bUpgrade.Show();
		Menu.INSTANCE.mBottomBar.bUpgradeWeapon.Show();
		AudioManager.INSTANCE.Play("UI/button1");
	}

	public void MissionsClick()
	{
		Hide();
		Menu.INSTANCE.mBottomBar.bFirstpage.Hide();
		Menu.INSTANCE.mBottomBar.Hide();
		Menu.INSTANCE.mBg.Hide();
		Menu.INSTANCE.mMission.Show();
		AudioManager.INSTANCE.Play("UI/button1");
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
				AudioManager.INSTANCE.Play("UI/back");
			}
		}
	}
}
