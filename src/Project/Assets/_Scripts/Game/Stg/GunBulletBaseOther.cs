using UnityEngine;

// The bullet of the stage's persons (GamePersonAR, GamePersonSR; prefab Weapon/Bullet/BulletNormalOther): it flies
// and hits as the hero's do, but a zombie it hits is not the hero's shot: no kill, headshot or score is counted.
public class GunBulletBaseOther : GunBulletBase
{
	protected override void ProcessHitZombie()
	{
		ZombieAbs zombie = target.transform.root.GetComponent<ZombieAbs>();
		if (zombie == null)
		{
			return;
		}
		bool isHead = target.tag.ToLower().EndsWith("head");
		float dmg = isHead ? baseDmg * 2 : baseDmg;

		// the way the bullet went, in the zombie's own axes (x its right, y its back)
		Vector3 dir = targetPos - originalPos;
		Vector2 direction = new Vector2(Vector3.Dot(zombie.transform.right, dir), Vector3.Dot(-zombie.transform.forward, dir)).normalized;
		direction.y *= basePower;
		if (direction.y < minForceY && direction.y > -minForceY)
		{
			direction.y = direction.y < 0 ? -minForceY : minForceY;
		}
		zombie.Hit(dmg, isHead ? new Vector2(0, 1) : Vector2.zero, direction, basePower);
	}
}
