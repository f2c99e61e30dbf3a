using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class StgDataMapResource
{
	static private string gameDir = "GameData/Configs/";
	static private string configsFileName = "StgDataMap";
	static private StgDataMapResource instance;

	// one entry a map: its missions of each kind, by the name of the kind
	public List<Dictionary<string, StgDataConfigure[]>> dataMap = new List<Dictionary<string, StgDataConfigure[]>>();

	static public StgDataMapResource INSTANCE()
	{
		if (instance == null)
		{
			instance = new StgDataMapResource();
		}
		return instance;
	}

	static public void LoadAll()
	{
		string path = gameDir + configsFileName;
		TextAsset asset = Resources.Load(path, typeof(TextAsset)) as TextAsset;

		if (asset == null)
		{
			Debug.LogError("Not Exist TextAsset Resource : " + path);
			return;
		}

		INSTANCE().dataMap = JsonMapper.ToObject<List<Dictionary<string, StgDataConfigure[]>>>(asset.text);
	}

	public int MissionLength(int map, CMissionName mName)
	{
		if (map >= dataMap.Count || !dataMap[map].ContainsKey(mName.ToString()))
		{
			return 0;
		}
		return dataMap[map][mName.ToString()].Length;
	}
}
