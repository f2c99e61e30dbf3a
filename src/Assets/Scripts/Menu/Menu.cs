using UnityEngine;
using System.Collections.Generic;

public class Menu : MonoBehaviour
{
	public static Menu INSTANCE;

	public static bool isTouchable = true;

	public MenuTopbar mTopbar;
	public MenuBottomBar mBottomBar;
	public MenuBg mBg;
	public MenuCameraController mCameraController;
	public MenuLoadingController mLoadController;
	public GoldBoomEffect goldEffect;

	public MenuMain mMain;
	public MenuFirstpage mFirstpage;
	public MenuArsenal mArsenal;
	public MenuArsenalWeapon mArsenalWeapon;
	public MenuArsenalItem mArsenalItem;
	public MenuUpgrade mUpgrade;
	public MenuMission mMission;
	public MenuShop mShop;
	public MenuSetttings mSettings;
	public MenuEnergy mEnergy;
	public MenuDailyTask mDailyTask;
	public MenuDailyOffer mDailyOffer;
	public MenuGoldSales mGoldSales;
	public MenuGemSales mGemSales;
	public MenuPackageSales mPackageSales;

	[HideInInspector]
	public int currentMenuTag = -1;
	[HideInInspector]
	public int preMenuTag = -1;

	// the tags of the screens shown, the current one last
	private List<int> tagHistory = new List<int>();
	private List<MenuAbs> screens = new List<MenuAbs>();

	public static void SetTouchable(bool touchable)
	{
		isTouchable = touchable;
	}

	void Awake()
	{
		INSTANCE = this;
		isTouchable = true;
	}

	void Start()
	{
		MenuAbs[] menus = GetComponentsInChildren<MenuAbs>(true);
		for (int i = 0; i < menus.Length; i++)
		{
			if (menus[i].TAG >= 0)
			{
				screens.Add(menus[i]);
				menus[i].showEndDelegate += ScreenShowEnd;
			}
		}

		if (Profile.musicEnable)
		{
			AudioManager.INSTANCE.PlayBG("BG/menu");
		}
		mCameraController.ShowCameraScene();
		if (MenuMission.isStageStarted)
		{
			mMission.ShowAfterStage();
			return;
		}
		mMain.Show();
		mBottomBar.bMain.Show();
	}

	// A screen shown again takes the history back to where it was shown before.
	private void ScreenShowEnd(MenuAbs menu)
	{
		SetTouchable(true);
		int index = tagHistory.IndexOf(menu.TAG);
		if (index >= 0)
		{
			tagHistory.RemoveRange(index + 1, tagHistory.Count - index - 1);
		}
		else
		{
			tagHistory.Add(menu.TAG);
		}
		ResetTags();
	}

	// A screen shown over another is hidden: back to the one under it.
	public void ReverseTag()
	{
		if (tagHistory.Count > 1)
		{
			tagHistory.RemoveAt(tagHistory.Count - 1);
		}
		ResetTags();
	}

	private void ResetTags()
	{
		int count = tagHistory.Count;
		currentMenuTag = count > 0 ? tagHistory[count - 1] : -1;
		preMenuTag = count > 1 ? tagHistory[count - 2] : -1;
	}

	public void BackClick()
	{
		for (int i = 0; i < screens.Count; i++)
		{
			if (screens[i].TAG == currentMenuTag)
			{
				screens[i].BackClick();
				return;
			}
		}
	}
}
