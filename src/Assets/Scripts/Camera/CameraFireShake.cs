using UnityEngine;

/// <summary>
/// A springy kick on its transform: a shot or a blow gives it speed (along axis for a shot), and it swings back
/// to rest; a turn in degrees, or a move. It adds only its own change each frame, so whatever else turns or
/// moves the transform (the aim, tweens) goes on working.
/// </summary>
public class CameraFireShake : MonoBehaviour
{
	public Vector3 axis = new Vector3(-1f, 0f, 0f);
	public bool isRotation = true;
	public float spring = 150f;
	public float damp = 15f;

	private Vector3 offset;
	private Vector3 speed;
	private Vector3 applied;

	public void ApplyFire(float force)
	{
		ApplyForce(axis * force);
	}

	public void ApplyForce(Vector3 force)
	{
		speed += force;
	}

	void LateUpdate()
	{
		float dt = Time.deltaTime;
		speed += (-offset * spring - speed * damp) * dt;
		offset += speed * dt;
		Vector3 change = offset - applied;
		applied = offset;
		if (isRotation)
		{
			transform.localRotation = transform.localRotation * Quaternion.Euler(change);
		}
		else
		{
			transform.localPosition += change;
		}
	}
}
