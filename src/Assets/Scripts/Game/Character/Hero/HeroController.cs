using UnityEngine;
using System.Collections;

/// <summary>
/// The hero's part in a stage: its navmesh agent, its hp and the blows it takes, the stage's event list,
/// and the end of the stage, won or lost.
/// </summary>
public class HeroController : MonoBehaviour
{
	public static HeroController INSTANCE;

	public GameWeaponController weaponController;

	public NavMeshAgent agent;
	public float hp = 100f;
	/// <summary>
	/// The stage is over (won or lost) and the menu is loading: nothing fights any more.
	/// </summary>
	public bool isLoaded;
	public StgDataConfigure stgData;
	public int eventIndex;
	public float endDelay = 3f;

	private bool isHurt;

	void Awake()
	{
		INSTANCE = this;
		if (agent == null)
		{
			agent = GetComponent<NavMeshAgent>();
		}
		stgData = GameStgLoader.stgConfig;
		StgZombieBornDealer.Reset();
		GameMenuContinuousKillEffect.cashReward = 0;
	}

	void Start()
	{
		if (stgData != null && stgData.evtList.Count > 0)
		{
			StartCurrentEvent();
		}
	}

	void Update()
	{
		StgZombieBornDealer.Update();
	}

	/// <summary>
	/// A blow: the screen flashes red and the view rolls away from the side it came from; at 0 hp the stage is lost.
	/// </summary>
	public void Hit(float dmg, bool isMirror)
	{
		if (isLoaded || hp <= 0f)
		{
			return;
		}
		hp -= dmg;
		isHurt = true;
		Debug.Log("Hero hit: hp " + Mathf.Max(hp, 0f));
		GameMenu.INSTANCE.colorFlash.FlashToForced(new Color(1f, 0f, 0f, 0.35f), 0.5f);
		GameCameraController.INSTANCE.ApplyForce(new Vector3(0f, 0f, isMirror ? 30f : -30f));
		if (hp <= 0f)
		{
			hp = 0f;
			MissionFailed();
		}
	}

	/// <summary>
	/// The next event of the list that has not started yet.
	/// </summary>
	public StgEventAbs GetCurrentEvent()
	{
		if (stgData == null || eventIndex >= stgData.evtList.Count)
		{
			return null;
		}
		return stgData.evtList[eventIndex];
	}

	public void StartCurrentEvent()
	{
		StgEventAbs evt = GetCurrentEvent();
		if (evt == null)
		{
			return;
		}
		eventIndex++;
		evt.endDelegate = EventEnd;
		evt.Start();
	}

	private void EventEnd()
	{
		if (GetCurrentEvent() != null)
		{
			StartCurrentEvent();
		}
		else
		{
			MissionCompleted();
		}
	}

	public void MissionCompleted()
	{
		EndStage(true);
	}

	public void MissionFailed()
	{
		EndStage(false);
	}

	/// <summary>
	/// The kills go to the profile's counts; a won stage also gives its reward, moves the mission on and counts a
	/// mission without a blow. After endDelay (real time) the menu level loads. Constants.isTutorial stays as it is:
	/// the menu that follows the tutorial stage plays its own part of the tutorial, and the next start is no more one.
	/// </summary>
	private void EndStage(bool isWin)
	{
		if (isLoaded)
		{
			return;
		}
		isLoaded = true;
		Debug.Log(isWin ? "Mission completed" : "Mission failed");
		Constants.IsMissionComplete = isWin;
		if (GameMenu.INSTANCE != null)
		{
			GameMenu.INSTANCE.gameController.canControl = false;
			GameMenu.INSTANCE.gameController.canControlItem = false;
		}
		if (weaponController.nowWeapon != null)
		{
			weaponController.nowWeapon.FireUp();
		}
		Profile.killCount += StgZombieBornDealer.normalKillCount + StgZombieBornDealer.specialKillCount;
		Profile.specialKillCount += StgZombieBornDealer.specialKillCount;
		Profile.headshotCount += StgZombieBornDealer.normalHeadshotCount + StgZombieBornDealer.specialHeadshotCount;
		Profile.dailyCount += StgZombieBornDealer.normalKillCount + StgZombieBornDealer.specialKillCount;
		Profile.dailyHeadshot += StgZombieBornDealer.normalHeadshotCount + StgZombieBornDealer.specialHeadshotCount;
		Profile.UpdateDailyTask();
		if (GameStgLoader.missionName == CMissionName.ACTIVITY)
		{
			Profile.actMissionCount++;
			MissionInfo.AddScore(StgZombieBornDealer.actScore);
		}
		if (isWin)
		{
			CMissionName mission = GameStgLoader.missionName;
			ProfileStgData data = ProfileStgData.GetStgData(GameStgLoader.mapIndex);
			if (data.GetSelectedIndex(mission) == data.GetIndex(mission))
			{
				data.AddIndex(mission, 1);
				// the map's main line won to its end: the next map opens
				if (mission == CMissionName.MainLine && data.mainMissionIndex == StgDataMapResource.INSTANCE().MissionLength(GameStgLoader.mapIndex, mission))
				{
					ProfileStgData.currentBlock = GameStgLoader.mapIndex + 1;
					ProfileStgData.GetStgData(ProfileStgData.currentBlock).isLocked = false;
					Profile.UpdateStg(ProfileStgData.currentBlock);
				}
			}
			if (!isHurt)
			{
				Profile.noHurtMissionCount++;
			}
			// the stage's reward and the cash that its kill streaks earned
			int reward = GameStgLoader.baseReward + GameMenuContinuousKillEffect.cashReward;
			Profile.UpdateCash(reward);
			Profile.UpdateStg(GameStgLoader.mapIndex);
			Debug.Log("Reward " + reward + " saved: cash " + Profile.Cash);
			// experience: a tenth of the stage's reward
			Profile.Exp += GameStgLoader.baseReward / 10;
			Profile.UpdateBase();
		}
		Profile.UpdateAchievement();
		StartCoroutine(LoadMenu());
	}

	private IEnumerator LoadMenu()
	{
		float end = Time.realtimeSinceStartup + endDelay;
		while (Time.realtimeSinceStartup < end)
		{
			yield return null;
		}
		Time.timeScale = 1f;
		Application.LoadLevel(MenuLoader.targetScene);
	}
}
