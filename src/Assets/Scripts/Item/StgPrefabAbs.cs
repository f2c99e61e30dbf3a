using UnityEngine;
using System;

/// <summary>
/// The base of the stage items. A stage places an item (PrefabBornNode, or an event), gives it its behaviour
/// (comma-separated parameters in the format GetInfo tells) and shows it. An item calls endDelegate when it is
/// done (at once unless it overrides Show to wait), and notifyZombieBorn when it sets zombies going.
/// </summary>
public class StgPrefabAbs : MonoBehaviour
{
	public string behaviour = string.Empty;
	public Action endDelegate;
	public Action notifyZombieBorn;

	public virtual void Show()
	{
		if (endDelegate != null)
		{
			endDelegate();
		}
	}

	public virtual string GetInfo()
	{
		return string.Empty;
	}
}
