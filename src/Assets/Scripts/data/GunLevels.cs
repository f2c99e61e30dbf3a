using System.Collections.Generic;

public class GunLevels
{
	public GunAccessory origianlData = new GunAccessory();
	// the upgrades of each accessory (index by GunAccessType), level 1 first
	public List<GunAccessory>[] accessories = new List<GunAccessory>[]
	{
		new List<GunAccessory>(), new List<GunAccessory>(), new List<GunAccessory>(),
		new List<GunAccessory>(), new List<GunAccessory>(), new List<GunAccessory>()
	};

	public GunAccessory GetTotalAccessory(int[] levels)
	{
		GunAccessory result = origianlData;
		for (int i = 0; i < accessories.Length; i++)
		{
			for (int level = 1; level <= levels[i]; level++)
			{
				result = result.Add(GetFromMenu(level, i));
			}
		}
		return result;
	}

	public GunAccessory GetTotalAccessory(int stock, int muzzle, int ammo, int barrel, int scope, int clip)
	{
		return GetTotalAccessory(new int[] { stock, muzzle, ammo, barrel, scope, clip });
	}

	// the upgrade that takes an accessory to the given level
	public GunAccessory GetFromMenu(int level, int index)
	{
		List<GunAccessory> upgrades = accessories[index];
		if (level < 1 || level > upgrades.Count)
		{
			return new GunAccessory();
		}
		return upgrades[level - 1];
	}
}
