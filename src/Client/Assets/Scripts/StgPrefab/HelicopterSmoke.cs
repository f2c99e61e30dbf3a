using UnityEngine;

/// <summary>
/// The dust a helicopter's downwash raises: taken off the helicopter (Helicopter.Start), it stays on the ground
/// (the colliders of layer Scene) under it, and goes when the helicopter goes.
/// </summary>
public class HelicopterSmoke : MonoBehaviour
{
	private Transform helicopter;

	void Awake()
	{
		helicopter = transform.parent;
	}

	void Update()
	{
		if (helicopter == null)
		{
			Destroy(gameObject);
			return;
		}
		Vector3 position = helicopter.position;
		RaycastHit ground;
		if (Physics.Raycast(position, Vector3.down, out ground, 1000f, 1 << LayerMask.NameToLayer("Scene")))
		{
			position.y = ground.point.y;
		}
		transform.position = position;
	}
}
