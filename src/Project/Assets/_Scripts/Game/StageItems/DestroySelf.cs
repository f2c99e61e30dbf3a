using UnityEngine;

// Destroys its object destroyTime seconds after it starts.
public class DestroySelf : MonoBehaviour
{
	public float destroyTime = 1f;

	void Start()
	{
		Destroy(gameObject, destroyTime);
	}
}
