using UnityEngine;

/// <summary>
/// The hero's cameras: the scene camera (mainCameraTrans, turned by the HUD's touchpad unless moving is
/// disabled), the gun, background and effect cameras, the shakes, and the kicks of fire and of blows.
/// </summary>
public class GameCameraController : MonoBehaviour
{
	public static GameCameraController INSTANCE;

	public Camera sceneCamera;
	public Camera gunCamera;
	public Camera effectCamera;
	public Camera sceneBgCamera;
	public Transform mainCameraTrans;
	public CameraShakeEffect cameraShake;
	public CameraShakeEffect gunShake;
	public CameraFireShake fireShake;
	public CameraFireShake fireRot;
	public CameraFireShake mainFireShake;
	public CameraFireShake forceShake;
	public Texture cubemap;
	// degrees a dragged pixel turns the camera (at a field of view of 60 and the settings' sensitivity 1)
	public float moveSpeed = 0.15f;
	public float maxPitch = 60f;

	private bool isMoveEnabled = true;

	void Awake()
	{
		INSTANCE = this;
		if (mainCameraTrans == null)
		{
			mainCameraTrans = sceneCamera.transform;
		}
	}

	/// <summary>
	/// Aims: a drag on the touchpad turns the camera, slower when zoomed in, faster at a higher sensitivity setting.
	/// </summary>
	public void Move(Vector2 delta)
	{
		if (!isMoveEnabled)
		{
			return;
		}
		float speed = moveSpeed * Profile.sensitive * sceneCamera.fieldOfView / 60f;
		Vector3 euler = mainCameraTrans.localEulerAngles;
		euler.x = Mathf.Clamp(NGUIMath.WrapAngle(euler.x) - delta.y * speed, -maxPitch, maxPitch);
		euler.y += delta.x * speed;
		euler.z = 0f;
		mainCameraTrans.localEulerAngles = euler;
	}

	public void EnableMove()
	{
		isMoveEnabled = true;
	}

	public void DisableMove()
	{
		isMoveEnabled = false;
	}

	/// <summary>
	/// The hero turns to where the camera looks; the view stays.
	/// </summary>
	public void ExchangeCameraAngleY()
	{
		TurnHero(0f);
	}

	/// <summary>
	/// The hero turns its back to where the camera looks (to go backwards); the view stays.
	/// </summary>
	public void ExchangeCameraAngleY180()
	{
		TurnHero(180f);
	}

	private void TurnHero(float cameraY)
	{
		Transform hero = HeroController.INSTANCE.transform;
		Vector3 heroEuler = hero.localEulerAngles;
		Vector3 cameraEuler = mainCameraTrans.localEulerAngles;
		heroEuler.y += cameraEuler.y - cameraY;
		cameraEuler.y = cameraY;
		hero.localEulerAngles = heroEuler;
		mainCameraTrans.localEulerAngles = cameraEuler;
	}

	/// <summary>
	/// The other way: the hero goes back to no turn and the camera takes its turn; the view stays.
	/// </summary>
	public void ExchangeCameraAngleYInverse()
	{
		Transform hero = HeroController.INSTANCE.transform;
		Vector3 heroEuler = hero.localEulerAngles;
		Vector3 cameraEuler = mainCameraTrans.localEulerAngles;
		cameraEuler.y += heroEuler.y;
		heroEuler.y = 0f;
		hero.localEulerAngles = heroEuler;
		mainCameraTrans.localEulerAngles = cameraEuler;
	}

	/// <summary>
	/// The kick of a shot fired while aiming: the camera only (the gun is out of sight).
	/// </summary>
	public void ApplyFire(float fireForce)
	{
		fireRot.ApplyFire(fireForce / 2f);
		mainFireShake.ApplyFire(fireForce * 20f);
	}

	/// <summary>
	/// A blow or a push on the hero: x swings the view sideways, y up or down, z rolls it.
	/// </summary>
	public void ApplyForce(Vector3 force)
	{
		forceShake.ApplyForce(new Vector3(-force.y, force.x, force.z) * 0.1f);
	}
}
