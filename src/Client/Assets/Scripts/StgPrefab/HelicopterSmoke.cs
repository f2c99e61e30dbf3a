using UnityEngine;

/// <summary>
/// The dust a helicopter's downwash raises: taken off the helicopter (Helicopter.Start), it stays on the ground
/// under it, and goes when the helicopter goes.
/// </summary>
public class HelicopterSmoke : MonoBehaviour
{
	private Transform helicopter;
	private float groundY;

	void Awake()
	{
		helicopter = transform.parent;
	}

	void Start()
	{
		groundY = transform.position.y;
	}

	void Update()
	{
		if (helicopter == null)
		{
			Destroy(gameObject);
			return;
		}
		Vector3 position = helicopter.position;
		position.y = groundY;
		transform.position = position;
	}
}
