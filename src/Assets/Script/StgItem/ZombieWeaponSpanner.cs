/*
 * Attaches a spanner prefab to the zombie's left hand when mirrored and to its right hand
 * otherwise. The prefab goes under that hand's WeaponNode child with zero local offset and
 * rotation and unit scale. Its renderer, collider and rigidbody are then cached in the inherited
 * fields.
 */
using UnityEngine;
/// <summary>
/// Zombie weapon excute script .
/// </summary>
public class ZombieWeaponSpanner : ZombieWeapon {
	
	public ZombieWeaponSpanner()
	{
		
	}
	
	// 添加武器到身体部位
	protected override void AttachWeapon()
	{
		// 左右手
		Transform target = null;
		if(isMirror)
		{
			target = this.anim.GetBoneTransform(HumanBodyBones.LeftHand);
		}
		else
		{
			target = this.anim.GetBoneTransform(HumanBodyBones.RightHand);
		}
		
		// 获取挂节点
		Transform node = target.FindChild("WeaponNode");
		// Without a WeaponNode, no weapon is created and the inherited weapon fields keep their
		// previous values.
		if(node == null)
		{
			return;
		}
		
		// 添加武器
		weaponTrans = Instantiate(PrefabResources.Get("Zombie/Add/Spanner")) as Transform;
		weaponTrans.parent = node;
		weaponTrans.localPosition = Vector3.zero;
		weaponTrans.localEulerAngles = Vector3.zero;
		weaponTrans.localScale = Vector3.one;
		weaponTrans.gameObject.SetActive(true);
		weaponRender = weaponTrans.GetComponentInChildren<Renderer>();
		weaponCollider = weaponTrans.GetComponentInChildren<Collider>();
		weaponRigid = weaponTrans.GetComponentInChildren<Rigidbody>();
	}
	
}
