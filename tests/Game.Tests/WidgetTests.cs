using UnityEngine;
using Xunit;

public class WidgetTests : World
{
    private class Mission : MonoBehaviour
    {
        public GameObject started;

        private void StartMission(GameObject button)
        {
            started = button;
        }
    }

    [Fact]
    public void MissionStarsLayOutOnlyTheActiveStars()
    {
        MissionDiffStars stars = new GameObject("Stars").AddComponent<MissionDiffStars>();
        stars.grid = stars.gameObject.AddComponent<UIGrid>();
        stars.grid.cellWidth = 50f;
        stars.sprites = new UISprite[5];
        for (int i = 0; i < stars.sprites.Length; i++)
        {
            stars.sprites[i] = new GameObject("Star" + i).AddComponent<UISprite>();
            stars.sprites[i].transform.parent = stars.transform;
            stars.sprites[i].transform.localPosition = new Vector3(-1f, -1f, 0f);
        }

        stars.SetStars(3);

        Assert.Equal(new Vector3(0f, 0f, 0f), stars.sprites[0].transform.localPosition);
        Assert.Equal(new Vector3(50f, 0f, 0f), stars.sprites[1].transform.localPosition);
        Assert.Equal(new Vector3(100f, 0f, 0f), stars.sprites[2].transform.localPosition);
        Assert.False(stars.sprites[3].gameObject.activeSelf);
        Assert.Equal(new Vector3(-1f, -1f, 0f), stars.sprites[3].transform.localPosition);
    }

    [Fact]
    public void StartButtonClickReachesItsTargetOnlyWhileEnabled()
    {
        Mission mission = new GameObject("Mission").AddComponent<Mission>();
        MenuMissionStartButton button = new GameObject("StartButton").AddComponent<MenuMissionStartButton>();
        button.bgSprite = button.gameObject.AddComponent<UISprite>();
        button.label = button.gameObject.AddComponent<UILabel>();
        button.buttonMsg = button.gameObject.AddComponent<UIButtonMessage>();
        button.buttonMsg.target = mission.gameObject;
        button.buttonMsg.functionName = "StartMission";

        button.SetEnabled(false);
        button.gameObject.SendMessage("OnClick");
        Assert.Null(mission.started);

        button.SetEnabled(true);
        button.gameObject.SendMessage("OnClick");
        Assert.Equal(button.gameObject, mission.started);
        Assert.Equal("menu_button_mission_up", button.bgSprite.spriteName);
    }
}
