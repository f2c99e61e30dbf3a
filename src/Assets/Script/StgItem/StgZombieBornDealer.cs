using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The stage's zombies: every living zombie a wave bore, the kill, headshot and score counts the weapons and
/// items keep, and the zombie-born events started outside the logic graph (ticked by HeroController).
/// </summary>
public static class StgZombieBornDealer
{
	public static List<ZombieAbs> zombies = new List<ZombieAbs>();
	public static int continuousKillCount;
	public static int normalKillCount;
	public static int specialKillCount;
	public static int normalHeadshotCount;
	public static int specialHeadshotCount;
	public static int actScore;
	public static float lastDieTime = -100f;
	public static float hpMul = 1f;

	/// <summary>
	/// Every pool of the stage, for the zombies still to be born.
	/// </summary>
	public static List<ZombieBornPoolCopyed> pools = new List<ZombieBornPoolCopyed>();

	private static List<StgEventZombieBorn> events = new List<StgEventZombieBorn>();

	/// <summary>
	/// A new stage: no zombies, no counts.
	/// </summary>
	public static void Reset()
	{
		zombies.Clear();
		pools.Clear();
		events.Clear();
		continuousKillCount = 0;
		normalKillCount = 0;
		specialKillCount = 0;
		normalHeadshotCount = 0;
		specialHeadshotCount = 0;
		actScore = 0;
		lastDieTime = -100f;
		hpMul = 1f;
	}

	public static void Start(StgEventZombieBorn evt)
	{
		evt.Born();
		if (!events.Contains(evt))
		{
			events.Add(evt);
		}
	}

	public static void Update()
	{
		for (int i = events.Count - 1; i >= 0; i--)
		{
			StgEventZombieBorn evt = events[i];
			if (evt.UpdateBorn())
			{
				events.Remove(evt);
				evt.End();
			}
		}
	}

	/// <summary>
	/// Wakes the zombies that lie or wander (those with a WakeUp).
	/// </summary>
	public static void WakeUpAllZombies()
	{
		for (int i = 0; i < zombies.Count; i++)
		{
			if (zombies[i] != null)
			{
				zombies[i].SendMessage("WakeUp", SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	/// <summary>
	/// The zombies alive and still to be born.
	/// </summary>
	public static int WaveZombieRemain()
	{
		int remain = zombies.Count;
		for (int i = 0; i < pools.Count; i++)
		{
			remain += pools[i].count - pools[i].nowCount;
		}
		return remain;
	}

	/// <summary>
	/// A shot through a zombie's head is killing it: slow motion.
	/// </summary>
	public static void ShootHead()
	{
		if (GameSlowMotion.INSTANCE != null)
		{
			GameSlowMotion.INSTANCE.Play();
		}
	}

	/// <summary>
	/// Whether no zombie-born event or node is still to come.
	/// </summary>
	public static bool IsLastZombieEvent()
	{
		HeroController hero = HeroController.INSTANCE;
		if (hero != null && hero.stgData != null)
		{
			for (int i = hero.eventIndex; i < hero.stgData.evtList.Count; i++)
			{
				if (hero.stgData.evtList[i].type == StgEventType.ZombieBorn)
				{
					return false;
				}
			}
		}
		LogicRoot root = Object.FindObjectOfType(typeof(LogicRoot)) as LogicRoot;
		return root == null || !root.IsZombieBornAhead();
	}
}
