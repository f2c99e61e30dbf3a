using UnityEngine;

/// <summary>
/// The light a shot throws on the screen: its object shows for the given time.
/// </summary>
public class GameMenuLightProj : MonoBehaviour
{
	public GameObject lightObj;

	private float timer;

	public void Show(float time)
	{
		timer = time;
		lightObj.SetActive(true);
	}

	void Update()
	{
		if (timer <= 0f)
		{
			return;
		}
		timer -= Time.unscaledDeltaTime;
		if (timer <= 0f)
		{
			lightObj.SetActive(false);
		}
	}
}
