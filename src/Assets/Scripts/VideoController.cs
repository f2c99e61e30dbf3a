using UnityEngine;

// Reward videos, played through Vungle when the phone has one and today's videos are not used up.
// A video watched to its end pays gems or one energy, and counts for the daily task.
public class VideoController : MonoBehaviour
{
	public static VideoController INSTANCE;

	private const int gemsPerVideo = 2;

	private bool forEnergy;

	void Awake ()
	{
		INSTANCE = this;
		DontDestroyOnLoad (gameObject);
	}

	public void ShowForGems ()
	{
		Show (false);
	}

	public void ShowForEnergy ()
	{
		Show (true);
	}

	private void Show (bool energy)
	{
		if (MenuDailyReward.VideoAvailableTimes <= 0 || !VungleController.INSTANCE.IsVideoAvailable ()) {
			Toast.Show ("ویدیو در دسترس نیست", 3f);
			return;
		}
		forEnergy = energy;
		VungleController.INSTANCE.ShowVideo ();
	}

	// count: the videos watched to their end
	public void VideoWatchEnd (int count)
	{
		if (count <= 0)
			return;
		MenuDailyReward.VideoAvailableTimes -= count;
		Profile.dailyVideoCount += count;
		Profile.UpdateDailyTask ();
		Menu.INSTANCE.mDailyTask.ResetTasks ();

		if (forEnergy) {
			Profile.Energy = Mathf.Min (Profile.Energy + count, Profile.EnergyMax);
			Profile.UpdateEnergy ();
			Menu.INSTANCE.mTopbar.ResetEnergy ();
		} else {
			MessageBox.INSTANCE.ShowWithMsg (MessageBox.TAG_REWARD, 0, 0, 0, "gold," + count * gemsPerVideo);
		}
	}
}
