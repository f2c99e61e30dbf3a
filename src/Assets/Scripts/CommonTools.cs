using UnityEngine;
using System;
using System.Text;

public class CommonTools
{
	private static readonly byte[] codeKey = Encoding.UTF8.GetBytes("zf3d.lantevan");

	// the server's times are Java milliseconds since 1970 (UTC)
	public static DateTime FromJavaMillis(string millis)
	{
		return new DateTime(1970, 1, 1).AddMilliseconds(long.Parse(millis));
	}

	// Saved values are kept as hex of their UTF-8 bytes mixed with the key, so that the prefs file can't be edited by hand.
	public static string EncodeString(string value)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(value);
		StringBuilder result = new StringBuilder(bytes.Length * 2);
		for (int i = 0; i < bytes.Length; i++)
		{
			result.Append(((byte)(bytes[i] ^ codeKey[i % codeKey.Length])).ToString("x2"));
		}
		return result.ToString();
	}

	public static string EncodeString(int value)
	{
		return EncodeString(value.ToString());
	}

	public static string DecodeString(string value)
	{
		if (value == null || value.Length % 2 != 0)
		{
			return string.Empty;
		}
		byte[] bytes = new byte[value.Length / 2];
		for (int i = 0; i < bytes.Length; i++)
		{
			byte b;
			if (!byte.TryParse(value.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber, null, out b))
			{
				return string.Empty;
			}
			bytes[i] = (byte)(b ^ codeKey[i % codeKey.Length]);
		}
		return Encoding.UTF8.GetString(bytes);
	}

	// the pace of the game's time against the real clock: below 1 in the slow motion
	public static float SlowTimeScale
	{
		get { return Time.timeScale; }
	}

	public static int DecodeStringToInt(string value)
	{
		int result;
		return int.TryParse(DecodeString(value), out result) ? result : 0;
	}

	// value rounded to the nearest multiple of step
	public static float Approximate(float value, float step)
	{
		return Mathf.Round(value / step) * step;
	}

	// the exp at which a level starts: level 2 at 100, and each level needs 100 more than the one before
	private static int LevelStartExp(int level)
	{
		return 50 * level * (level - 1);
	}

	public static int GetLevel(int exp)
	{
		int level = 1;
		while (exp >= LevelStartExp(level + 1))
		{
			level++;
		}
		return level;
	}

	// how far the exp has gone through its level, 0 to 1
	public static float GetLevelPercent(int exp)
	{
		int level = GetLevel(exp);
		int start = LevelStartExp(level);
		return (float)(exp - start) / (LevelStartExp(level + 1) - start);
	}

	public static string FormatTime(int seconds)
	{
		seconds = Mathf.Max(0, seconds);
		return string.Format("{0:D2}:{1:D2}:{2:D2}", seconds / 3600, seconds / 60 % 60, seconds % 60);
	}

	// the gold (gems) that finishes now an upgrade still this long: one for each 10 minutes begun
	public static int GetTimeCostGold(int seconds)
	{
		return Mathf.Max(1, Mathf.CeilToInt(seconds / 600f));
	}

	// an angle in degrees brought into -180 to 180
	public static float WrapAngle(float angle)
	{
		while (angle > 180f)
		{
			angle -= 360f;
		}
		while (angle < -180f)
		{
			angle += 360f;
		}
		return angle;
	}
}
