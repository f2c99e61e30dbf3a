using UnityEngine;

/// <summary>
/// Boss血条：bloodSprite随Boss血量；cutSprite显示刚损失的血，停一会再跟上
/// </summary>
public class GameMenuBossBloodView : MonoBehaviour
{
	private const float cutHoldTime = 0.5f;
	private const float cutFollowSpeed = 0.5f;

	public UISprite bloodSprite;
	public UISprite cutSprite;

	public BossInterface boss;

	private BossInterface registered;
	private float cutHoldTimer;

	void Update()
	{
		if (boss == null)
		{
			return;
		}
		if (registered != boss)
		{
			if (registered != null)
			{
				registered.ClearHpCutEvent();
			}
			registered = boss;
			boss.RegistHpCut(null, OnHpPercentCut);
			if (cutSprite != null)
			{
				cutSprite.fillAmount = boss.BossHpPercent();
			}
		}
		float percent = boss.BossHpPercent();
		if (bloodSprite != null)
		{
			bloodSprite.fillAmount = percent;
		}
		if (cutSprite != null)
		{
			cutHoldTimer -= Time.deltaTime;
			if (cutHoldTimer <= 0f)
			{
				cutSprite.fillAmount = Mathf.Max(percent, cutSprite.fillAmount - cutFollowSpeed * Time.deltaTime);
			}
		}
	}

	private void OnHpPercentCut(float percent)
	{
		cutHoldTimer = cutHoldTime;
	}
}
