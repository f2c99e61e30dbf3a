using UnityEngine;

/// <summary>
/// 近处的僵尸被打中时溅到屏幕上的血，越近越大，远了不显示
/// </summary>
public class ZombieAttackedBlood : MonoBehaviour
{
	private const float maxDistance = 10f;

	public float duration = 1.5f;

	private float timer;

	// distance: from the camera to where the blood sprang
	public static void Show(string prefabName, float distance)
	{
		if (distance > maxDistance)
		{
			return;
		}
		Transform trans = Instantiate(PrefabResources.Get(prefabName)) as Transform;
		trans.parent = GameMenu.INSTANCE.effect2PanelTrans;
		trans.localPosition = new Vector3(Random.Range(-300f, 300f), Random.Range(-150f, 150f), 0f);
		trans.localEulerAngles = new Vector3(0f, 0f, Random.Range(0f, 360f));
		float scale = Mathf.Clamp(maxDistance / Mathf.Max(distance, 0.1f) / 2f, 0.5f, 3f);
		trans.localScale = new Vector3(scale, scale, 1f);
		trans.gameObject.SetActive(true);
		if (trans.GetComponent<ZombieAttackedBlood>() == null)
		{
			trans.gameObject.AddComponent<ZombieAttackedBlood>();
		}
	}

	void Update()
	{
		timer += Time.deltaTime;
		if (timer >= duration)
		{
			Destroy(gameObject);
		}
	}
}
