using UnityEngine;

/// <summary>
/// 一种僵尸的数据：波次的type对应的预制体、血量、攻击
/// </summary>
public class ZombieTypeItem
{
	public int type;
	public string name;
	// under Resources/Prefabs/
	public string prefab;
	public float hp;
	public float attackDmg;
	public float attackInterval;
	// suffix of the zombie's sound files (Zombie/born_ms ...)
	public string sound;

	/// <summary>
	/// 生成这种僵尸；hpMul是难度带来的血量倍数
	/// </summary>
	public ZombieAbs Born(Vector3 position, float hpMul)
	{
		Transform trans = Object.Instantiate(PrefabResources.Get(prefab)) as Transform;
		trans.position = position;
		ZombieAbs zombie = trans.GetComponent<ZombieAbs>();
		zombie.typeName = name;
		zombie.hp = hp * hpMul;
		zombie.attackDmg = attackDmg;
		zombie.attackInterval = attackInterval;
		trans.gameObject.SetActive(true);
		return zombie;
	}
}
