using UnityEngine;

/// <summary>
/// The HUD of a stage (an NGUI root): its controls (gameController), the panel the HUD effects go to
/// (effect2PanelTrans), the colour flash, the light of a shot, the HUD's shake and the talk box.
/// </summary>
public class GameMenu : MonoBehaviour
{
	public static GameMenu INSTANCE;

	public GameMenuController gameController;
	public Transform effect2PanelTrans;
	public GameMenuColorFlash colorFlash;
	public GameMenuLightProj lightProj;
	public CameraShakeEffect camShake;
	public GameMenuTalkController talkController;

	void Awake()
	{
		INSTANCE = this;
	}

	/// <summary>
	/// Shows or hides the whole HUD.
	/// </summary>
	public void SetVisible(bool visible)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(visible);
		}
	}

	public void SetControllerVisible(bool visible)
	{
		gameController.gameObject.SetActive(visible);
	}
}
