using UnityEngine;

/// <summary>
/// The hero knocked off its feet (a boss's throw breaks the ground): it drops to the stage's fall point (a
/// GameItemHeroFall) in fallTime, faster and faster and without control, lands there, and the fall item is done.
/// </summary>
public class HeroFall : MonoBehaviour
{
	public static HeroFall INSTANCE;

	public float fallTime = 1f;

	private GameItemHeroFall fallItem;
	private Vector3 from;
	private float timer;

	void Awake()
	{
		INSTANCE = this;
	}

	public void DoFall(GameItemHeroFall fall)
	{
		if (fallItem != null)
		{
			return;
		}
		fallItem = fall;
		from = HeroController.INSTANCE.transform.position;
		timer = 0f;
		HeroController.INSTANCE.agent.enabled = false;
		GameMenu.INSTANCE.gameController.canControl = false;
		GameCameraController.INSTANCE.DisableMove();
		GameCameraController.INSTANCE.cameraShake.StartShake(0.1f, 0.1f, 0.2f, 0.05f, 2f);
	}

	void Update()
	{
		if (fallItem == null)
		{
			return;
		}
		timer += Time.deltaTime;
		float t = Mathf.Clamp01(timer / fallTime);
		Vector3 to = fallItem.transform.position;
		Vector3 position = Vector3.Lerp(from, to, t);
		position.y = Mathf.Lerp(from.y, to.y, t * t);
		HeroController.INSTANCE.transform.position = position;
		if (t < 1f)
		{
			return;
		}
		HeroController.INSTANCE.agent.enabled = true;
		GameMenu.INSTANCE.gameController.canControl = true;
		GameCameraController.INSTANCE.EnableMove();
		GameCameraController.INSTANCE.cameraShake.StopShake(0.5f);
		GameCameraController.INSTANCE.ApplyForce(new Vector3(0f, -300f, 0f));
		if (fallItem.endDelegate != null)
		{
			fallItem.endDelegate();
		}
		Destroy(fallItem.gameObject);
		fallItem = null;
	}
}
