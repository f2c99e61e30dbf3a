// The daily reward screen (its screen part, a MenuAbs, is in MenuDailyReward.Screen.cs, which joins the build with
// MenuAbs; this part holds what the build already needs).
public partial class MenuDailyReward
{
	// reward videos that can still be watched today
	public static int VideoAvailableTimes = 5;
}
