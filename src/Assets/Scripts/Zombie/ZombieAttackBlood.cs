using UnityEngine;

/// <summary>
/// 僵尸抓到主角时屏幕上的抓痕，显示一会后消失
/// </summary>
public class ZombieAttackBlood : MonoBehaviour
{
	public float duration = 1f;

	private float timer;

	// position: on the HUD panel; dir < 0 turns the marks the other way; angle: their slant in degrees
	public static void Show(string prefabName, Vector3 position, int dir, float angle)
	{
		Transform trans = Instantiate(PrefabResources.Get(prefabName)) as Transform;
		trans.parent = GameMenu.INSTANCE.effect2PanelTrans;
		trans.localPosition = position;
		trans.localEulerAngles = new Vector3(0f, 0f, angle);
		trans.localScale = new Vector3(dir < 0 ? -1f : 1f, 1f, 1f);
		trans.gameObject.SetActive(true);
		if (trans.GetComponent<ZombieAttackBlood>() == null)
		{
			trans.gameObject.AddComponent<ZombieAttackBlood>();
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
