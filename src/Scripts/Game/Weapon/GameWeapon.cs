using UnityEngine;

// The gun in the hero's hands, made by GameWeaponController from the gun's bundle. This part holds what every kind
// shares: the gun's data (its data file with the profile's upgrades), its bullets, its poses and its parts; how it
// fires, aims, reloads and changes is its subclass's (GameWeaponSniper, GameWeaponShotgun).
public abstract class GameWeapon : RealTimeScale
{
	public delegate void GameWeaponDelegate();

	// the tween between the normal and the running pose
	protected const float RunTweenerTime = 0.55f;
	// the bullets a gun starts its stage with, in clips
	private const int StartClips = 5;

	public string weaponName = string.Empty;
	public int gunType;
	// the damage of the gun's data is divided by it (GameWeaponController.dmgReduce, gun1Reduce)
	public float dmgReduce = 1f;

	public Animation anim;
	public GameScopeAbs aimPoint;
	public GameScopeAbs scope;
	public MuzzleFlash muzzleFlash;
	public GameObject lightProj;
	public Transform specialBulletTrans;
	public Transform shellNode;
	public float shellSpeed = 2f;

	public Vector3 normalPos;
	public Vector3 normalRot;
	public Vector3 aimPos;
	public Vector3 aimRot;
	public Vector3 runPos;
	public Vector3 runRot;
	public Vector3 downPos;
	public Vector3 downRot;

	public float baseDmg;
	public float basePower = 1f;
	// seconds between two shots
	public float baseFrate = 1f;
	public float baseReloadTime = 1f;
	public float baseZoomRate = 1f;
	public float fireForce;
	public float fireForceAimed;
	public float aimFov = 45f;
	public float aimGunFov = 45f;

	public int clipCapacity;
	public int currentClipBullet;
	// all the bullets left, those in the clip included
	public int currentBullet;

	public bool isAimed;
	public bool isFiring;
	public bool isRunning;
	public bool canBeAimed = true;

	// called when the gun is put away by a change, to take the other one
	public GameWeaponDelegate unequipEndDelegate;

	protected float timer;
	protected bool scopeInitialized;
	private bool isBulletGiven;

	// Each time the gun is taken in hand: its data, and the first time its bullets. The subclass then equips it.
	public virtual void Reset()
	{
		GunAccessory data = GunDataResources.GetGun(weaponName).GetTotalAccessory(ProfileGunData.GetGunData(weaponName).levels);
		baseDmg = data.dmg / dmgReduce;
		baseFrate = 1f / data.frate;
		baseReloadTime = data.reloadTime;
		baseZoomRate = Mathf.Max(data.zoom, 1f);
		// the steadier the gun, the less it kicks
		fireForce = 10f / Mathf.Max(data.stable, 1f);
		fireForceAimed = fireForce / 2f;
		clipCapacity = Mathf.RoundToInt(data.clipVolume);
		if (!isBulletGiven)
		{
			isBulletGiven = true;
			currentClipBullet = clipCapacity;
			currentBullet = clipCapacity * StartClips;
		}
		enabled = true;
	}

	public abstract void FireDown();

	public abstract void FireUp();

	public abstract void ReloadClick();

	public abstract void ChangeClick();

	public abstract void AimClick();

	public abstract void SetRun();

	public abstract void ReleaseRun();

	// isInjection: the hero then takes the injection (GameWeaponController.injection)
	public abstract void PutDown(bool isInjection);

	public abstract void GetUp();

	// The gun stops as it is (the sniper's bullet camera takes over).
	public virtual void Stop()
	{
		isFiring = false;
		anim.Stop();
		enabled = false;
	}

	// The clip is filled from the spare bullets.
	public void ReloadEnd()
	{
		currentClipBullet = Mathf.Min(clipCapacity, currentBullet);
	}

	// Shows or hides the gun and the arms (hidden behind a scope); the muzzle flash shows itself when it fires.
	public void SetVisible(bool visible)
	{
		Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; i++)
		{
			if (muzzleFlash == null || renderers[i].gameObject != muzzleFlash.gameObject)
			{
				renderers[i].enabled = visible;
			}
		}
	}
}
