using UnityEngine;
/// <summary>
/// 僵尸手持的武器：出生后挂到手上，僵尸死亡时掉落
/// </summary>
public abstract class ZombieWeapon : MonoBehaviour {
	private const float dropLifeTime = 5f;

	protected bool isMirror;
	protected Animator anim;
	protected Transform weaponTrans;
	protected Renderer weaponRender;
	protected Collider weaponCollider;
	protected Rigidbody weaponRigid;

	private ZombieAbs zombie;
	private bool isDropped;

	// 添加武器到身体部位
	protected abstract void AttachWeapon();

	// after every Start, so that the zombie has chosen its side (isMirror)
	void Update()
	{
		if (zombie == null)
		{
			zombie = GetComponent<ZombieAbs>();
			anim = zombie.anim;
			isMirror = zombie.isMirror;
			AttachWeapon();
			if (weaponCollider != null)
			{
				weaponCollider.enabled = false;
			}
			if (weaponRigid != null)
			{
				weaponRigid.isKinematic = true;
			}
		}
		else if (zombie.isDead && !isDropped)
		{
			Drop();
		}
	}

	private void Drop()
	{
		isDropped = true;
		if (weaponTrans == null)
		{
			return;
		}
		weaponTrans.parent = null;
		if (weaponCollider != null)
		{
			weaponCollider.enabled = true;
		}
		if (weaponRigid == null)
		{
			weaponRigid = weaponTrans.gameObject.AddComponent<Rigidbody>();
		}
		weaponRigid.isKinematic = false;
		weaponRigid.useGravity = true;
		Destroy(weaponTrans.gameObject, dropLifeTime);
	}
}
