using UnityEngine;

public class MenuDailyReward : MonoBehaviour
{
	// reward videos that can still be watched today
	public static int VideoAvailableTimes = 5;
}
