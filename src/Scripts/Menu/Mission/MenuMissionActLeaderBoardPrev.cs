using UnityEngine;

// The activity's completed tab: the player's result in the area's last activity, and the rewards it earned
// (playerinfo.json, MissionActPlayerDataPre).
public class MenuMissionActLeaderBoardPrev : MonoBehaviour
{
    public UILabel rankLabel;
    public UILabel scoreLabel;
    public UILabel totalScoreLabel;
    public MenuMissionActRewardItem[] rewardItems;

    public void Set(MissionActData actData)
    {
        int area = Mathf.Clamp(actData.AREA_ID_INT, 0, 3);
        int[] ranks = { MissionActPlayerDataPre.preArea0Rank, MissionActPlayerDataPre.preArea1Rank, MissionActPlayerDataPre.preArea2Rank, MissionActPlayerDataPre.preArea3Rank };
        int[] scores = { MissionActPlayerDataPre.preArea0Score, MissionActPlayerDataPre.preArea1Score, MissionActPlayerDataPre.preArea2Score, MissionActPlayerDataPre.preArea3Score };
        int[] totals = { MissionActPlayerDataPre.preArea0TotalScore, MissionActPlayerDataPre.preArea1TotalScore, MissionActPlayerDataPre.preArea2TotalScore, MissionActPlayerDataPre.preArea3TotalScore };
        string[] rewards = { MissionActPlayerDataPre.historyArea0Rewards, MissionActPlayerDataPre.historyArea1Rewards, MissionActPlayerDataPre.historyArea2Rewards, MissionActPlayerDataPre.historyArea3Rewards };

        MissionActHistoryData history = MissionActHistoryData.MapJson("{\"areaId\":\"" + actData.AREA_ID + "\",\"historyRewards\":\""
            + rewards[area].Replace("\\", "\\\\").Replace("\"", "\\\"") + "\",\"preRank\":" + ranks[area] + ",\"preScore\":" + scores[area]
            + ",\"preScoreTotal\":" + totals[area] + "}");

        rankLabel.text = history.preRank > 0 ? history.preRank.ToString() : "-";
        scoreLabel.text = history.preScore + "$";
        totalScoreLabel.text = history.preScoreTotal + "$";
        for (int i = 0; i < rewardItems.Length; i++)
        {
            bool earned = i < history.HistoryRewardCount;
            rewardItems[i].SetReward(earned ? history.GetHistoryRewardType(i) : string.Empty, earned ? history.GetHistoryRewardInfo(i) : string.Empty);
        }
    }
}
