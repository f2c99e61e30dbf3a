using UnityEngine;

// The mission chosen on the missions screen: its kind, map and index and its stage; for an activity, the
// activity's data and the player's record, as the server gave them.
public class MissionInfo
{
	public CMissionName missionName;
	public int mapIndex;
	public int missionIndex;
	public StgDataConfigure stgConfig;
	public MissionActData actData;
	public MissionActPlayerData actPlayerData;

	public MissionInfo (CMissionName missionName, int mapIndex)
	{
		this.missionName = missionName;
		this.mapIndex = mapIndex;
		missionIndex = ProfileStgData.GetStgData (mapIndex).GetSelectedIndex (missionName);
		StgDataMapResource stgMap = StgDataMapResource.INSTANCE ();
		if (missionIndex >= 0 && missionIndex < stgMap.MissionLength (mapIndex, missionName))
			stgConfig = stgMap.dataMap [mapIndex] [missionName.ToString ()] [missionIndex];
		if (missionName == CMissionName.ACTIVITY) {
			actData = MissionActDatas.Get (mapIndex + string.Empty);
			if (actData != null)
				actPlayerData = MissionActPlayerDatas.Get (actData.ACT_ID);
		}
	}

	public bool isAvailable {
		get { return stgConfig != null && (missionName != CMissionName.ACTIVITY || (actPlayerData != null && coolDownRemain <= 0)); }
	}

	// seconds before the activity can be played again, on the server's clock
	public int coolDownRemain {
		get {
			if (actPlayerData == null)
				return 0;
			float past = (actPlayerData.currTime - actPlayerData.lastTime) / 1000f + Time.realtimeSinceStartup - actPlayerData.loadTime;
			return Mathf.CeilToInt (actPlayerData.CoolDownTime - past);
		}
	}

	// a milestone of the activity reached and not rewarded yet
	public bool milestoneCanReward {
		get {
			if (actPlayerData == null)
				return false;
			for (int i = 0; i < actData.MILESTONE_REWARDS_INFOS.Count; i++) {
				if (!actPlayerData.IsMilestoneRewarded (i) && actPlayerData.totalScore >= actData.MILESTONE_REWARDS_INFOS [i].milestoneScoreNumber)
					return true;
			}
			return false;
		}
	}

	// the activity played once more: its cool down starts again from now
	public void StartAct ()
	{
		actPlayerData.countTimes++;
		actPlayerData.lastTime = actPlayerData.currTime + (long)((Time.realtimeSinceStartup - actPlayerData.loadTime) * 1000);
		PostRecord (actPlayerData);
	}

	public void ResetCoolDown ()
	{
		actPlayerData.lastTime = 0;
		PostRecord (actPlayerData);
	}

	// an activity's stage ended: its score goes into the player's record of the map's activity, sent to the server
	public static void AddScore (int score)
	{
		MissionActPlayerData data = MissionActPlayerDatas.Get (MissionActDatas.Get (GameStgLoader.mapIndex + string.Empty).ACT_ID);
		data.highestScore = Mathf.Max (data.highestScore, score);
		data.totalScore += score;
		PostRecord (data);
	}

	// the server keeps the player's record of an activity (k=record)
	public static void PostRecord (MissionActPlayerData data)
	{
		string json = "{\"activityId\":\"" + data.activityId + "\",\"countTimes\":" + data.countTimes + ",\"currTime\":\"" + data.currTime
			+ "\",\"highestScore\":" + data.highestScore + ",\"lastTime\":" + data.lastTime + ",\"milestoneRewardState\":\"" + data.milestoneRewardState
			+ "\",\"playerId\":\"" + data.playerId + "\",\"rankRewardState\":\"" + data.rankRewardState + "\",\"totalScore\":" + data.totalScore
			+ ",\"selfRank\":\"" + data.rank + "\"}";
		WebTextRequestPost.Request ("http://game.example:49999/webcache/com.example.game/i?k=record&para=" + data.activityId + "_" + Profile.userID, json, null, null);
	}
}
