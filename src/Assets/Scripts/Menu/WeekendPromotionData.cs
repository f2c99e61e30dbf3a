using System;

// The weekend promotion runs from Saturday to the end of Sunday, on the phone's clock.
public class WeekendPromotionData
{
	// seconds left of this weekend's promotion, or -1 outside it
	public static int RemainSeconds ()
	{
		return RemainSeconds (DateTime.Now);
	}

	public static int RemainSeconds (DateTime now)
	{
		if (now.DayOfWeek != DayOfWeek.Saturday && now.DayOfWeek != DayOfWeek.Sunday)
			return -1;
		DateTime end = now.Date.AddDays (now.DayOfWeek == DayOfWeek.Saturday ? 2 : 1);
		return (int)(end - now).TotalSeconds;
	}
}
