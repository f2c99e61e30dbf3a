using UnityEngine;

// The background behind the arsenal and upgrade screens, over the menu's 3D scene.
public class MenuBg : MenuAbs
{
	public UIPanel panel;
	public TweenUIPanel panelTweener;
	public CameraShakeEffect shakeEffect;

	public override void Show()
	{
		gameObject.SetActive(true);
		panelTweener.from = panel.alpha;
		panelTweener.to = 1f;
		panelTweener.ResetFactor();
		panelTweener.ResetStart();
		panelTweener.eventReceiver = gameObject;
		panelTweener.callWhenFinished = string.Empty;
		panelTweener.Play(true);
	}

	public override void Hide()
	{
		panelTweener.from = panel.alpha;
		panelTweener.to = 0f;
		panelTweener.ResetFactor();
		panelTweener.ResetStart();
		panelTweener.eventReceiver = gameObject;
		panelTweener.callWhenFinished = "HideEnd";
		panelTweener.Play(true);
	}

	public void HideEnd()
	{
		gameObject.SetActive(false);
	}
}
