using UnityEngine;

// The daily reward: once a day the next day's reward of the row (DailyRewardConfigs), after the server's record
// of the player (k=dlyrwd) says that a new day has come; the record taken goes back to the server.
public class MenuDailyReward : MenuAbs
{
	// reward videos that can still be watched today
	public static int VideoAvailableTimes = 5;

	public const int MTag = 1012;

	public UIPanel panel;
	public TweenUIPanel panelTweener;
	public MenuDailyRewardItem[] items;
	public MenuLoadingCircle loadingCircle;

	private bool isLoaded;

	public override int TAG {
		get { return MTag; }
	}

	private bool canReward {
		get { return isLoaded && DailyRewardData.IsNextDay; }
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

		isLoaded = false;
		ResetItems ();
		loadingCircle.Show ();
		DailyRewardData.Load (LoadEnd, LoadFailed);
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
		Menu.INSTANCE.ReverseTag ();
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

	private void LoadEnd ()
	{
		loadingCircle.Hide ();
		isLoaded = true;
		ResetItems ();
	}

	private void LoadFailed ()
	{
		loadingCircle.Hide ();
		Toast.Show ("بارگذاری شکست خورد", 3f);
	}

	private void ResetItems ()
	{
		int day = DailyRewardData.RewardCount % items.Length;
		for (int i = 0; i < items.Length; i++)
			items [i].SetItem (canReward && i == day, i < day, ProfileDailyRewardDatas.GetRewardData (i));
	}

	public void RewardClick ()
	{
		if (!canReward)
			return;
		int day = DailyRewardData.RewardCount % items.Length;
		MessageBox.INSTANCE.ShowWithMsg (MessageBox.TAG_REWARD, 0, 0, 0, ProfileDailyRewardDatas.GetRewardData (day).ToString ());
		DailyRewardData.ResetData ();
		WebTextRequestPost.Request ("http://game.example:49999/webcache/com.example.game/i?k=dlyrwd&para=" + Profile.userID,
			"{\"dailyRewardLastTime\":\"" + DailyRewardData.dailyRewardLastTime + "\",\"dailyRewardCount\":\"" + DailyRewardData.dailyRewardCount + "\",\"currTime\":\"0\"}",
			null, null);
		ResetItems ();
		AudioManager.INSTANCE.Play ("UI/button2");
	}

	public void CloseClick ()
	{
		Hide ();
		AudioManager.INSTANCE.Play ("UI/button2");
	}

	public override void BackClick ()
	{
		CloseClick ();
	}
}
