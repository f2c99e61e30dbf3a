using UnityEngine;
using System.Collections.Generic;
using LitJson;

/// <summary>
/// 所有僵尸类型，读自 GameData/Configs/ZombieTypes
/// </summary>
public class ZombieTypeManager
{
	static private string path = "GameData/Configs/ZombieTypes";
	static private List<ZombieTypeItem> items;

	static public List<ZombieTypeItem> typeItems
	{
		get
		{
			if (items == null)
			{
				TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
				if (asset == null)
				{
					Debug.LogError("Not Exist TextAsset Resource : " + path);
					return new List<ZombieTypeItem>();
				}
				items = JsonMapper.ToObject<List<ZombieTypeItem>>(asset.text);
			}
			return items;
		}
	}

	static public ZombieTypeItem Get(int type)
	{
		List<ZombieTypeItem> list = typeItems;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].type == type)
			{
				return list[i];
			}
		}
		return null;
	}

	static public ZombieTypeItem Get(string name)
	{
		List<ZombieTypeItem> list = typeItems;
		for (int i = 0; i < list.Count; i++)
		{
			if (list[i].name == name)
			{
				return list[i];
			}
		}
		return null;
	}
}
