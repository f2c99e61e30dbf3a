using UnityEngine;
using System.Collections.Generic;

public class PrefabResources
{
	static private string prefabDir = "Prefabs/";
	static private Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();

	static public Transform Get(string name)
	{
		if (!prefabs.ContainsKey(name) || prefabs[name] == null)
		{
			GameObject prefab = Resources.Load(prefabDir + name, typeof(GameObject)) as GameObject;
			prefabs[name] = prefab == null ? null : prefab.transform;
		}
		return prefabs[name];
	}
}
