using UnityEngine;
using System;

/// <summary>
/// One zombie wave of a zombie-born node or event: the zombie kind (a ZombieTypeManager type), how many
/// (minCount to maxCount), the delay before the first, the interval between two (minInterval to maxInterval),
/// and the born area, a circle of radius range round position. behaviour is the stage's code for the wave.
/// </summary>
[Serializable]
public class StgZombieWave
{
	public int type;
	public int minCount = 1;
	public int maxCount = 1;
	public float minInterval = 1f;
	public float maxInterval = 2f;
	public float waveDelay;
	public Vector3 position;
	public float range;
	public int behaviour;
}
