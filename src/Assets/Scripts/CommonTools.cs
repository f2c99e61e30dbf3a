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

	public static int DecodeStringToInt(string value)
	{
		int result;
		return int.TryParse(DecodeString(value), out result) ? result : 0;
	}
}
