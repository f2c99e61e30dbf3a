using UnityEngine;
using System.Collections;

// The hero's injection (the "inject" item): the gun put down (GameWeapon.PutDown(true)) calls Inject; the shot takes
// injectTime, the gun comes back up, and for effectTime the bullets deal the double damage.
public class GameWeaponInjection : MonoBehaviour
{
	public float injectTime = 1f;
	public float effectTime = 10f;

	public void Inject()
	{
		StartCoroutine("InjectRoutine");
	}

	private IEnumerator InjectRoutine()
	{
		yield return new WaitForSeconds(injectTime);
		GameWeaponController.isDoubleDmgOn = true;
		HeroController.INSTANCE.weaponController.nowWeapon.GetUp();
		yield return new WaitForSeconds(effectTime);
		GameWeaponController.isDoubleDmgOn = false;
	}
}
