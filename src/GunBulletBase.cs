using UnityEngine;

// A bullet of the guns (prefabs Weapon/Bullet/BulletNormal, BulletNormalShotgun, a gun's own <gun>_Bullet): made at the
// muzzle, it flies at speed to the point its shot hit, then hits what was there as SniperBulletBase does (the
// bullets of the two versions of the game are joined here: SniperBulletInjection derives from this one).
public class GunBulletBase : SniperBulletBase
{
	public float speed = 300f;

	private bool isFlying;
	private float flyTime;
	private float timer;

	public override void SetTarget(RaycastHit hit)
	{
		target = hit.collider.gameObject;
		targetNormal = hit.normal;
		SetTarget(hit.point);
	}

	// a shot that hit nothing: the bullet flies to that point and is gone
	public override void SetTarget(Vector3 point)
	{
		originalPos = transform.position;
		targetPos = point;
		flyTime = Vector3.Distance(originalPos, targetPos) / speed;
		timer = 0f;
		isFlying = true;
		transform.LookAt(targetPos);
	}

	private void Update()
	{
		// a bullet that was not shot (a gun's own bullet, kept to be copied) waits
		if (!isFlying)
		{
			return;
		}
		timer += Time.deltaTime;
		float t = flyTime > 0f ? Mathf.Clamp01(timer / flyTime) : 1f;
		transform.position = Vector3.Lerp(originalPos, targetPos, t);
		if (t >= 1f)
		{
			isFlying = false;
			HitEffect();
			Destroy(gameObject);
		}
	}
}
