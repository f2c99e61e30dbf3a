using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A zombie-born event: StgZombieBornDealer bears its waves; it is over when every zombie of them is dead.
/// </summary>
public class StgEventZombieBorn : StgEventAbs
{
	public List<StgZombieWave> waves = new List<StgZombieWave>();

	private List<ZombieBornPoolCopyed> pools = new List<ZombieBornPoolCopyed>();
	private int totalCount;
	private int killCount;

	public StgEventZombieBorn()
	{
		type = StgEventType.ZombieBorn;
	}

	public void WaveAdd(StgZombieWave wave, int index)
	{
		waves.Insert(Mathf.Clamp(index, 0, waves.Count), wave);
	}

	public override void Start()
	{
		StgZombieBornDealer.Start(this);
	}

	/// <summary>
	/// Makes the event's pools afresh (StgZombieBornDealer.Start).
	/// </summary>
	public void Born()
	{
		pools.Clear();
		totalCount = 0;
		killCount = 0;
		for (int i = 0; i < waves.Count; i++)
		{
			ZombieBornPoolCopyed pool = new ZombieBornPoolCopyed(waves[i], 1f);
			totalCount += pool.count;
			pools.Add(pool);
		}
	}

	/// <summary>
	/// Bears on; true when the event is over.
	/// </summary>
	public bool UpdateBorn()
	{
		for (int i = 0; i < pools.Count; i++)
		{
			pools[i].Update(HandleZombieDie, null);
		}
		return killCount >= totalCount;
	}

	private void HandleZombieDie(ZombieAbs abs)
	{
		StgZombieBornDealer.zombies.Remove(abs);
		killCount++;
	}
}
