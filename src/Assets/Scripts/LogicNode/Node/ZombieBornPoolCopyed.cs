using UnityEngine;
using System;

/// <summary>
/// A copy of a zombie wave that bears its zombies over time: after the wave's delay, one every interval
/// (minInterval to maxInterval) at a random point of the born area, facing the hero, until count are born. Each is
/// born by its ZombieTypeItem, its hp multiplied by the hard value and StgZombieBornDealer.hpMul; its death goes to
/// the die handler.
/// </summary>
public class ZombieBornPoolCopyed
{
	public int count;
	public int nowCount;

	private StgZombieWave wave;
	private float hardValue;
	private float timer;
	private float nextTime;

	public ZombieBornPoolCopyed(StgZombieWave wave, float hardValue)
	{
		this.wave = wave;
		this.hardValue = hardValue;
		count = UnityEngine.Random.Range(wave.minCount, wave.maxCount + 1);
		nextTime = wave.waveDelay;
		StgZombieBornDealer.pools.Add(this);
		Debug.Log("Zombie wave: " + count + " of type " + wave.type + " at " + wave.position);
	}

	public void Update(Action<ZombieAbs> dieHandler, Action bornSuccess)
	{
		if (nowCount >= count)
		{
			return;
		}
		timer += Time.deltaTime;
		if (timer < nextTime)
		{
			return;
		}
		timer = 0f;
		nextTime = UnityEngine.Random.Range(wave.minInterval, wave.maxInterval);
		nowCount++;
		ZombieAbs zombie = Born();
		if (zombie == null)
		{
			// nothing to bear: count it as dead, so that nothing waits for it
			if (dieHandler != null)
			{
				dieHandler(null);
			}
			return;
		}
		zombie.zombieDieDelegate = delegate(ZombieAbs abs)
		{
			StgZombieBornDealer.lastDieTime = Time.realtimeSinceStartup;
			Debug.Log("Zombie killed: " + abs.typeName);
			if (dieHandler != null)
			{
				dieHandler(abs);
			}
		};
		StgZombieBornDealer.zombies.Add(zombie);
		if (bornSuccess != null)
		{
			bornSuccess();
		}
	}

	private ZombieAbs Born()
	{
		ZombieTypeItem item = ZombieTypeManager.Get(wave.type);
		if (item == null)
		{
			Debug.LogError("No zombie of type " + wave.type);
			return null;
		}
		float angle = UnityEngine.Random.Range(0f, Mathf.PI * 2f);
		float radius = UnityEngine.Random.Range(0f, wave.range);
		Vector3 position = wave.position + new Vector3(Mathf.Cos(angle) * radius, 0f, Mathf.Sin(angle) * radius);
		ZombieAbs zombie = item.Born(position, hardValue * StgZombieBornDealer.hpMul);
		Vector3 look = HeroController.INSTANCE.transform.position - position;
		look.y = 0f;
		if (look.sqrMagnitude > 0f)
		{
			zombie.transform.rotation = Quaternion.LookRotation(look);
		}
		Debug.Log("Zombie born: " + item.name + " (" + nowCount + "/" + count + ")");
		return zombie;
	}
}
