using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A copy of a zombie wave that bears its zombies over time: after the wave's delay, one every interval
/// (minInterval to maxInterval) at a random point of the born area, until count are born. Each zombie's hp is
/// multiplied by the hard value and StgZombieBornDealer.hpMul; its death goes to the die handler.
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
			Debug.Log("Zombie killed: " + abs.name);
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
		Transform prefab = null;
		List<ZombieTypeItem> items = ZombieTypeManager.typeItems;
		for (int i = 0; i < items.Count && prefab == null; i++)
		{
			if (items[i].type == wave.type)
			{
				prefab = PrefabResources.Get("Zombie/" + items[i].name);
			}
		}
		if (prefab == null)
		{
			Debug.LogError("No zombie prefab of type " + wave.type);
			return null;
		}
		float angle = UnityEngine.Random.Range(0f, Mathf.PI * 2f);
		float radius = UnityEngine.Random.Range(0f, wave.range);
		Vector3 position = wave.position + new Vector3(Mathf.Cos(angle) * radius, 0f, Mathf.Sin(angle) * radius);
		Vector3 look = HeroController.INSTANCE.transform.position - position;
		look.y = 0f;
		Quaternion rotation = look.sqrMagnitude > 0f ? Quaternion.LookRotation(look) : Quaternion.identity;
		Transform trans = UnityEngine.Object.Instantiate(prefab, position, rotation) as Transform;
		ZombieAbs zombie = trans.GetComponent<ZombieAbs>();
		zombie.hp *= hardValue * StgZombieBornDealer.hpMul;
		trans.gameObject.SetActive(true);
		Debug.Log("Zombie born: " + trans.name + " (" + nowCount + "/" + count + ")");
		return zombie;
	}
}
