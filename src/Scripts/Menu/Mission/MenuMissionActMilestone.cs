using System.Collections.Generic;
using UnityEngine;

// The activity's milestone tab: the next milestone the player has not been rewarded for, his total score
// against it, and its rewards, taken once the score reaches it (the server keeps the record).
public class MenuMissionActMilestone : MonoBehaviour
{
    public UILabel scoreLabel;
    public MenuMissionActRewardItem[] rewardItems;
    public GameObject rewardBtnObj;
    public GameObject allRewardedObj;

    private MissionActData actData;
    private int index;

    public void Set(MissionActData actData)
    {
        this.actData = actData;
        MissionActPlayerData actPlayerData = MissionActPlayerDatas.Get(actData.ACT_ID);
        List<MissionActMilestoneRewardData> milestones = actData.MILESTONE_REWARDS_INFOS;

        index = 0;
        while (index < milestones.Count && actPlayerData.IsMilestoneRewarded(index))
        {
            index++;
        }

        bool allRewarded = index >= milestones.Count;
        allRewardedObj.SetActive(allRewarded);
        MissionActMilestoneRewardData milestone = allRewarded ? new MissionActMilestoneRewardData() : milestones[index];
        scoreLabel.text = actPlayerData.totalScore + (allRewarded ? string.Empty : " / " + milestone.milestoneScore);
        rewardItems[0].SetReward(milestone.rwd1Type, milestone.rwd1Info);
        rewardItems[1].SetReward(milestone.rwd2Type, milestone.rwd2Info);
        rewardItems[2].SetReward(milestone.rwd3Type, milestone.rwd3Info);
        rewardItems[3].SetReward(milestone.rwd4Type, milestone.rwd4Info);
        rewardBtnObj.SetActive(!allRewarded && actPlayerData.totalScore >= milestone.milestoneScoreNumber);
    }

    public void RewardClick()
    {
        MissionActPlayerData actPlayerData = MissionActPlayerDatas.Get(actData.ACT_ID);
        MessageBox.INSTANCE.ShowWithMsg(MessageBox.TAG_REWARD, 0, 0, 0, actData.MILESTONE_REWARDS_INFOS[index].ToString());
        actPlayerData.SetRewarded(index);
        MissionInfo.PostRecord(actPlayerData);
        Set(actData);
        AudioManager.INSTANCE.Play("UI/button2");
    }
}
