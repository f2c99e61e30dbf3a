using UnityEngine;

// The missions screen (Menu.mMission): the story missions of a map (block), one kind at a time, or the sniper
// missions (DLC). Starting one downloads the bundles it needs, spends its energy, sets up GameStgLoader and the
// guns, and loads the game level through the overlay; the menu after the stage comes back here. It also fits the
// gun upgrades whose time is over, and opens the activity, the daily tasks and the daily reward.
public class MenuMission : MenuAbs
{
	public const int MTag = 12;
	public const int energyCost = 1;

	private static readonly CMissionName[] storyMissions = {
		CMissionName.MainLine, CMissionName.MoneyEasy, CMissionName.Boss, CMissionName.WeaponLearn, CMissionName.ACTIVITY
	};

	public UIPanel panel;
	public TweenUIPanel panelTweener;
	public MenuMissionModeChecker modeChecker;
	public MenuMissionIndexBar indexBar;
	public UILabel nameLabel;
	public UILabel stageLabel;
	public UILabel rewardLabel;
	public UILabel energyLabel;
	public UILabel coolDownLabel;
	public MissionDiffStars diffStars;
	public MenuMissionStartButton startButton;
	public GameObject actObj;
	public GameObject milestoneTipObj;
	public GameObject dailyTipsObj;
	public MenuMissionAct missionAct;
	public MenuDailyReward dailyReward;
	public MenuOverlay overlay;
	public MenuFailedTips failedTips;
	public UILabel downloadLabel;

	// a stage started from here: the menu that follows it comes back to this screen
	public static bool isStageStarted;
	// the player's level when the stage started: the menu after it shows the level-up box when the level rose
	private static int startLevel;

	[HideInInspector]
	public MissionInfo missionInfo;

	private bool isDlc;
	private float timer;
	private MenuMissionBundleLoader bundleLoader;

	public override int TAG {
		get { return MTag; }
	}

	public override void Show ()
	{
		Menu.SetTouchable (false);
		gameObject.SetActive (true);
		panelTweener.from = 0f;
		panelTweener.to = 1f;
		panelTweener.duration = 0.2f;
		panelTweener.ResetStart ();
		panelTweener.ResetFactor ();
		panelTweener.eventReceiver = gameObject;
		panelTweener.callWhenFinished = "ShowEnd";
		panelTweener.Play (true);

		for (int i = 0; i < ProfileStgData.totalBlock; i++)
			ProfileStgData.GetStgData (i).ResetSelectedIndex ();
		if (isDlc)
			modeChecker.CheckDlc ();
		else
			modeChecker.CheckStory ();
		MissionActDatas.Load ();
		MissionActPlayerDataPre.Load ();
		Refresh ();
		ResetDailyTips ();
		CheckUpgrades ();
	}

	public override void Hide ()
	{
		panelTweener.from = panel.alpha;
		panelTweener.to = 0f;
		panelTweener.duration = 0.15f;
		panelTweener.ResetStart ();
		panelTweener.ResetFactor ();
		panelTweener.eventReceiver = gameObject;
		panelTweener.callWhenFinished = "HideEnd";
		panelTweener.Play (true);
	}

	// back from a stage: the screen, and after a lost one the tips (else the sales, when they may show); the level-up
	// box when the stage's experience raised the level
	public void ShowAfterStage ()
	{
		isStageStarted = false;
		isDlc = GameStgLoader.missionName == CMissionName.Sniper;
		Show ();
		if (!Constants.IsMissionComplete && MenuFailedTips.canShow)
			failedTips.Show ();
		else
			Menu.INSTANCE.mGoldSales.Show ();
		if (CommonTools.GetLevel (Profile.Exp) > startLevel) {
			// the top bar's money as it was, which the box's gems then add to
			Menu.INSTANCE.mTopbar.ResetMoney ();
			MessageBox.INSTANCE.Show (MessageBox.TAG_LEVEL_UP, 0, 0, 0);
		}
	}

	public void ShowEnd ()
	{
		if (showEndDelegate != null)
			showEndDelegate (this);
	}

	public void HideEnd ()
	{
		gameObject.SetActive (false);
	}

	public override void BackClick ()
	{
		Hide ();
		Menu.INSTANCE.mFirstpage.Show ();
		Menu.INSTANCE.mBg.Hide ();
		Menu.INSTANCE.mBottomBar.Show ();
		Menu.INSTANCE.mBottomBar.bFirstpage.Show ();
		AudioManager.INSTANCE.Play ("UI/back");
	}

	private void Refresh ()
	{
		int map = ProfileStgData.selectedCurrentBlock;
		ProfileStgData stgData = ProfileStgData.GetStgData (map);
		stgData.selectedMissionType = Mathf.Clamp (stgData.selectedMissionType, 0, storyMissions.Length - 1);
		missionInfo = isDlc ? new MissionInfo (CMissionName.Sniper, 0) : new MissionInfo (storyMissions [stgData.selectedMissionType], map);

		indexBar.SetIndex (map);
		indexBar.ResetActState ();
		nameLabel.text = missionInfo.missionName.ToString ();
		stageLabel.text = missionInfo.stgConfig == null ? "-" : missionInfo.stgConfig.configureName;
		rewardLabel.text = missionInfo.stgConfig == null ? "-" : missionInfo.stgConfig.baseReward.ToString ();
		energyLabel.text = energyCost.ToString ();
		diffStars.SetStars (missionInfo.missionIndex + 1);
		int coolDown = missionInfo.coolDownRemain;
		coolDownLabel.text = coolDown > 0 ? CommonTools.FormatTime (coolDown) : string.Empty;
		actObj.SetActive (missionInfo.actPlayerData != null);
		milestoneTipObj.SetActive (missionInfo.milestoneCanReward);
		startButton.SetEnabled (missionInfo.isAvailable);
	}

	public void ClickStory ()
	{
		isDlc = false;
		Refresh ();
		AudioManager.INSTANCE.Play ("UI/tab");
	}

	public void ClickDlc ()
	{
		isDlc = true;
		Refresh ();
		AudioManager.INSTANCE.Play ("UI/tab");
	}

	public void PrevMapClick ()
	{
		ChangeMap (-1);
	}

	public void NextMapClick ()
	{
		ChangeMap (1);
	}

	// the maps reached so far
	private void ChangeMap (int add)
	{
		int map = ProfileStgData.selectedCurrentBlock + add;
		if (map >= 0 && map < ProfileStgData.totalBlock && map <= ProfileStgData.currentBlock && !ProfileStgData.GetStgData (map).isLocked)
			ProfileStgData.selectedCurrentBlock = map;
		Refresh ();
		AudioManager.INSTANCE.Play ("UI/tab");
	}

	public void PrevKindClick ()
	{
		ChangeKind (-1);
	}

	public void NextKindClick ()
	{
		ChangeKind (1);
	}

	private void ChangeKind (int add)
	{
		ProfileStgData stgData = ProfileStgData.GetStgData (ProfileStgData.selectedCurrentBlock);
		stgData.selectedMissionType = (stgData.selectedMissionType + add + storyMissions.Length) % storyMissions.Length;
		Refresh ();
		AudioManager.INSTANCE.Play ("UI/tab");
	}

	public void PrevIndexClick ()
	{
		ChangeIndex (-1);
	}

	public void NextIndexClick ()
	{
		ChangeIndex (1);
	}

	// the missions of the kind played so far and the next one
	private void ChangeIndex (int add)
	{
		CMissionName kind = missionInfo.missionName;
		ProfileStgData stgData = ProfileStgData.GetStgData (missionInfo.mapIndex);
		int index = missionInfo.missionIndex + add;
		if (index >= 0 && index <= stgData.GetIndex (kind) && index < StgDataMapResource.INSTANCE ().MissionLength (missionInfo.mapIndex, kind)) {
			if (kind == CMissionName.MainLine)
				stgData.selectedMainMissionIndex = index;
			else if (kind == CMissionName.MoneyEasy)
				stgData.selectedMoneyEasyMissionIndex = index;
			else if (kind == CMissionName.ACTIVITY)
				stgData.selectedMoneyHardMissionIndex = index;
			else if (kind == CMissionName.Boss)
				stgData.selectedBossMissionIndex = index;
			else if (kind == CMissionName.WeaponLearn)
				stgData.selectedWeaponLearnMissionIndex = index;
			else
				ProfileStgData.selectedSniperMissionIndex = index;
		}
		Refresh ();
		AudioManager.INSTANCE.Play ("UI/tab");
	}

	public void StartClick ()
	{
		AudioManager.INSTANCE.Play ("UI/button1");
		if (!missionInfo.isAvailable)
			return;
		if (Profile.Energy < energyCost) {
			MessageBox.INSTANCE.Show (MessageBox.TAG_ENERGY_IS_NOT_ENOUGH, 0, 0, 0);
			return;
		}
		if (!IsGunRight (Profile.Gun1Name) && !IsGunRight (Profile.Gun2Name)) {
			MessageBox.INSTANCE.Show (MessageBox.TAG_NOT_EQUIP_RIGHT, 0, 0, 0);
			return;
		}
		if (bundleLoader != null)
			return;
		// the stage's bundles (the sniper maps' are not in the game) and the guns', downloaded before the stage loads
		bundleLoader = MenuMissionBundleLoader.GetLoader (missionInfo.missionName == CMissionName.Sniper ? ProfileStgData.sniperBunldeString : "_StgDatas_" + missionInfo.mapIndex);
		if (!bundleLoader.shouldDownload) {
			DownloadEnd (bundleLoader);
			return;
		}
		Menu.SetTouchable (false);
		bundleLoader.downloadRoutineDelegate = DownloadRoutine;
		bundleLoader.downloadEndDelegate = DownloadEnd;
		bundleLoader.downloadFailedDelegate = DownloadFailed;
		bundleLoader.Download ();
	}

	private void DownloadRoutine (MenuMissionBundleLoader loader, float progress)
	{
		downloadLabel.text = Mathf.RoundToInt (progress * 100f) + "%";
	}

	private void DownloadEnd (MenuMissionBundleLoader loader)
	{
		loader.ReleaseAndDestroy ();
		bundleLoader = null;
		downloadLabel.text = string.Empty;
		StartGame ();
	}

	private void DownloadFailed (MenuMissionBundleLoader loader)
	{
		Debug.Log ("Download failed: " + loader.failedError);
		loader.ReleaseAndDestroy ();
		bundleLoader = null;
		downloadLabel.text = string.Empty;
		Menu.SetTouchable (true);
		Toast.Show ("دانلود شکست خورد", 3f);
	}

	// a sniper mission is played with a sniper rifle, the others with any gun
	private bool IsGunRight (string gunName)
	{
		return !gunName.Equals (string.Empty) && (missionInfo.missionName != CMissionName.Sniper || ProfileGunConfigs.GetGunType (gunName) == 3);
	}

	public void StartGame ()
	{
		GameStgLoader.missionName = missionInfo.missionName;
		GameStgLoader.mapIndex = missionInfo.mapIndex;
		GameStgLoader.stgConfig = missionInfo.stgConfig;
		GameStgLoader.baseReward = missionInfo.stgConfig.baseReward;
		GameWeaponController.gun1Name = Profile.Gun1Name;
		GameWeaponController.gun2Name = Profile.Gun2Name;
		GameWeaponController.isGun1Right = IsGunRight (Profile.Gun1Name);
		GameWeaponController.isGun2Right = IsGunRight (Profile.Gun2Name);
		GameWeaponController.dmgReduce = 1f;
		GameWeaponController.gun1Reduce = 1f;
		isStageStarted = true;
		startLevel = CommonTools.GetLevel (Profile.Exp);

		// a full energy bar starts recovering from now
		if (Profile.Energy >= Profile.EnergyMax)
			Profile.lastUpdateEnergyTime = System.DateTime.Now;
		Profile.Energy -= energyCost;
		Profile.UpdateEnergy ();
		Profile.dailyEnergyCount += energyCost;
		Profile.UpdateDailyTask ();
		Menu.INSTANCE.mTopbar.ResetEnergy ();
		if (missionInfo.missionName == CMissionName.ACTIVITY)
			missionInfo.StartAct ();

		Menu.SetTouchable (false);
		overlay.Show ();
	}

	// no energy and no energy pack: the items screen, at the energy pack
	public void TakeFood ()
	{
		string item = MessageBoxNoEnergy.item1Name;
		Hide ();
		Menu.INSTANCE.mBg.Show ();
		Menu.INSTANCE.mArsenalItem.Show ();
		Menu.INSTANCE.mArsenalItem.ShowItem (item);
		Menu.INSTANCE.mBottomBar.Show ();
		Menu.INSTANCE.mBottomBar.bArsenalItem.SetItems (ProfileItemConfigs.GetItemNameArray (), ProfileItemConfigs.GetItemIndex (item));
		Menu.INSTANCE.mBottomBar.bArsenalItem.Show ();
	}

	// the first accessory of the equipped guns whose upgrade time is over, for the player to confirm
	private void CheckUpgrades ()
	{
		string[] guns = { Profile.Gun1Name, Profile.Gun2Name };
		for (int g = 0; g < guns.Length; g++) {
			if (guns [g].Equals (string.Empty))
				continue;
			ProfileGunData data = ProfileGunData.GetGunData (guns [g]);
			for (int i = 0; i < data.levels.Length; i++) {
				if (data.IsUpgrading (i) && data.UpgradePastSeconds (i) >= GunDataResources.GetGun (guns [g]).GetFromMenu (data.levels [i] + 1, i).upgradeTime) {
					MessageBox.INSTANCE.ShowWithMsg (MessageBox.TAG_UPGRADE_GUN_END, 0, 0, i, guns [g]);
					return;
				}
			}
		}
	}

	public void UpgradeGunEnd (string gunName, int accIndex)
	{
		ProfileGunData data = ProfileGunData.GetGunData (gunName);
		data.upgradeStartTimeStrs [accIndex] = string.Empty;
		data.levels [accIndex]++;
		bool textureUnlocked = accIndex == 3 && data.levels [accIndex] == 3;
		if (textureUnlocked)
			data.textureState = data.textureState | 0x02;
		Profile.UpdateGun (gunName);
		AudioManager.INSTANCE.Play ("UI/upgrade");
		if (textureUnlocked)
			MessageBox.INSTANCE.ShowWithMsg (MessageBox.TAG_UNLOCK_TEXTURE, 0, 0, 0, gunName);
		else
			CheckUpgrades ();
	}

	public void ResetDailyTips ()
	{
		dailyTipsObj.SetActive (!Profile.dailyChecked || MenuDailyTask.canReward ());
	}

	public void DailyTaskClick ()
	{
		Menu.INSTANCE.mDailyTask.Show ();
		AudioManager.INSTANCE.Play ("UI/button2");
	}

	public void DailyRewardClick ()
	{
		dailyReward.Show ();
		AudioManager.INSTANCE.Play ("UI/button2");
	}

	public void ActClick ()
	{
		if (missionInfo.actPlayerData == null)
			return;
		missionAct.Set (missionInfo.actData);
		missionAct.Show ();
		AudioManager.INSTANCE.Play ("UI/button2");
	}

	// gems instead of waiting for the activity's cool down
	public void RefreshActClick ()
	{
		int remain = missionInfo.coolDownRemain;
		if (remain <= 0)
			return;
		int cost = CommonTools.GetTimeCostGold (remain);
		if (Profile.Gold < cost) {
			MessageBox.INSTANCE.Show (MessageBox.TAG_NOT_ENOUGH_MONEY, MessageBox.TYPE_GOLD, cost, 0);
			return;
		}
		MissionInfo info = missionInfo;
		MessageBox.INSTANCE.ShowWithAction (MessageBox.TAG_REFRESH_ACTIVITY, MessageBox.TYPE_GOLD, cost, 0, () => {
			info.ResetCoolDown ();
			Menu.INSTANCE.mTopbar.RefreshMoney ();
			Refresh ();
		});
	}

	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape) && Menu.isTouchable && !Constants.isTutorial && Menu.INSTANCE.currentMenuTag == MTag) {
			if (MessageBox.INSTANCE.rootObj.activeSelf)
				MessageBox.INSTANCE.BackClick ();
			else
				BackClick ();
		}

		// the activity's data arrive from the server and its cool down runs
		timer += Time.unscaledDeltaTime;
		if (timer >= 1f) {
			timer = 0f;
			Refresh ();
		}
	}
}
