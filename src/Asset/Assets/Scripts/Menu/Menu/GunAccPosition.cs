using UnityEngine;
using System;

// Where the upgrade screen shows a gun for each of its accessories: records "px,py,pz,rx,ry,rz,sx,sy,sz" (local
// position, euler angles, scale), one per accessory in GunAccessType order; [i,0] position, [i,1] angles, [i,2] scale.
public class GunAccPosition
{
	// records on one line, separated by spaces
	public static Vector3[,] Load(string text)
	{
		return Read(text.Split(new char[]{ ' ' }, StringSplitOptions.RemoveEmptyEntries));
	}

	// a gun's _Acc text asset: records separated by spaces or lines
	public static Vector3[,] LoadFull(string text)
	{
		return Read(text.Split(new char[]{ ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
	}

	private static Vector3[,] Read(string[] records)
	{
		Vector3[,] result = new Vector3[records.Length, 3];
		for (int i = 0; i < records.Length; i++)
		{
			string[] v = records[i].Split(',');
			for (int j = 0; j < 3; j++)
			{
				result[i, j] = new Vector3(ReadFloat(v[j * 3]), ReadFloat(v[j * 3 + 1]), ReadFloat(v[j * 3 + 2]));
			}
		}
		return result;
	}

	private static float ReadFloat(string value)
	{
		return float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
	}
}
