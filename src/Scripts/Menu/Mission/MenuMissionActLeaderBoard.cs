using System.Collections.Generic;
using LitJson;
using UnityEngine;

// The activity's leaderboard tab: its description, the player's own score, and the best players of its area
// as the rank server lists them (k=rankTop).
public class MenuMissionActLeaderBoard : MonoBehaviour
{
    public UILabel describeLabel;
    public UILabel selfLabel;
    public UIGrid grid;
    public Transform gridTrans;
    public Transform itemSampleTrans;
    public List<MenuMissionActLeaderBoarderItem> itemList = new List<MenuMissionActLeaderBoarderItem>();
    public MenuLoadingCircle loadingCircle;

    public void Set(MissionActData actData)
    {
        MissionActPlayerData actPlayerData = MissionActPlayerDatas.Get(actData.ACT_ID);
        describeLabel.text = actData.ACT_DESCRIBE;
        selfLabel.text = actPlayerData.highestScore + "$ / " + actPlayerData.totalScore + "$";

        WebTextRequest.Request("http://rank.example:49999/webcache/game/q?k=rankTop&para=" + actData.AREA_ID, RankRequestEnd, RankRequestFailed);
        loadingCircle.Show();
    }

    private void RankRequestEnd(WebTextRequest textRequest)
    {
        loadingCircle.Hide();

        List<MissionActOtherPlayerData> players = JsonMapper.ToObject<List<MissionActOtherPlayerData>>(textRequest.text);
        players.Sort();

        while (itemList.Count < players.Count)
        {
            Transform newItemTrans = Object.Instantiate(itemSampleTrans) as Transform;
            newItemTrans.parent = gridTrans;
            newItemTrans.localPosition = Vector3.zero;
            newItemTrans.localEulerAngles = Vector3.zero;
            newItemTrans.localScale = Vector3.one;
            itemList.Add(newItemTrans.GetComponent<MenuMissionActLeaderBoarderItem>());
        }

        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].gameObject.SetActive(i < players.Count);
            if (i < players.Count)
            {
                itemList[i].name = (i + 10) + string.Empty;
                itemList[i].index = i;
                itemList[i].Set(players[i].rankValue, players[i]);
            }
        }

        grid.repositionNow = true;
    }

    private void RankRequestFailed(WebTextRequest textRequest)
    {
        loadingCircle.Hide();
        Debug.Log(textRequest.error);
    }
}
