using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class GunDataResources
{
	static private Dictionary<string, GunLevels> guns = new Dictionary<string, GunLevels>();
	static private char[] sep = new char[]{ ',' };

	static private bool isLoaded = false;

	// every gun's data ships with the game (the menu prices guns before their bundles load); a gun bundle's own
	// _Data asset, where it has one, is read over it
	static public GunLevels GetGun(string name)
	{
		if (!isLoaded)
		{
			Load();
		}
		if (guns.ContainsKey(name))
		{
			return guns[name];
		}
		Debug.LogError("Gun data not read : " + name);
		return new GunLevels();
	}

	static private void Load()
	{
		isLoaded = true;
		string path = "GameData/Configs/GunData";
		TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogError("Not Exist TextAsset Resource : " + path);
			return;
		}
		ReadGunData(asset.text);
	}

	// Gun data, one gun or more: a gun's name; a line of its own data; then for each accessory a line with its name
	// (a GunAccessType) and one line an upgrade level. A data line is dmg, frate, reloadTime, clipVolume, stable,
	// zoom, upgradeCash, upgradeGold, upgradeTime.
	static public void ReadGunData(string text)
	{
		if (!isLoaded)
		{
			Load();
		}
		TextReader reader = new StringReader(text);
		GunFileReadState state = GunFileReadState.READ_STATE_START;
		GunLevels gun = null;
		int accessory = 0;
		string line;
		while ((line = reader.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0)
			{
				continue;
			}
			if (Enum.IsDefined(typeof(GunAccessType), line))
			{
				accessory = (int)Enum.Parse(typeof(GunAccessType), line);
				state = GunFileReadState.READ_STATE_NEW_STRONG_LEVEL_STOCK;
			}
			else if (char.IsLetter(line[0]))
			{
				gun = new GunLevels();
				guns[line] = gun;
				state = GunFileReadState.READ_STATE_NEWGUN_ORIG_DATA;
			}
			else if (state == GunFileReadState.READ_STATE_NEWGUN_ORIG_DATA)
			{
				gun.origianlData = ReadAccessory(line);
				state = GunFileReadState.SKIP_N_LINE;
			}
			else if (state == GunFileReadState.READ_STATE_NEW_STRONG_LEVEL_STOCK)
			{
				gun.accessories[accessory].Add(ReadAccessory(line));
			}
		}
	}

	static private GunAccessory ReadAccessory(string line)
	{
		string[] ss = line.Split(sep);
		float[] values = new float[9];
		for (int i = 0; i < values.Length && i < ss.Length; i++)
		{
			float.TryParse(ss[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out values[i]);
		}
		GunAccessory result = new GunAccessory();
		result.dmg = values[0];
		result.frate = values[1];
		result.reloadTime = values[2];
		result.clipVolume = values[3];
		result.stable = values[4];
		result.zoom = values[5];
		result.upgradeCash = values[6];
		result.upgradeGold = values[7];
		result.upgradeTime = values[8];
		return result;
	}
}
