/*
 * Puts the hero aboard the helicopter. On start, CameraFocus looks at the helicopter with the
 * ROTATE style, showWord, the pause flag, the focusCenter offset, a screen effect, duration and
 * showTime. MoveHero is passed as the callback, and it moves the hero onto the helicopter and
 * finishes the node.
 */
using UnityEngine;
[Category("Helicopter")]
public class HelicopterAboardNode : LogicNode
{
    public bool isPause;
    public float duration = 4.0f;
    public float showTime = 0.4f;
    public string showWord = string.Empty;

    public override void OnCreated()
    {
    }
    public override void OnUpdateStart()
    {
        CameraFocus.INSTANCE.CameraLook(LogicRoot.helicopter.gameObject, CameraFocusStyle.ROTATE, showWord, isPause, MoveHero
        , Vector3.zero, Vector3.zero, LogicRoot.helicopter.focusCenter.localPosition, C_SCREEN_EFFECT.CEffect.ScreenNoise1, duration, showTime);
    }

    private void MoveHero()
    {
        // The nav agent is switched off before reparenting so it does not keep driving the hero's
        // position.
        HeroController.INSTANCE.agent.enabled = false;
        HeroController.INSTANCE.transform.parent = LogicRoot.helicopter.heroPosition;
        HeroController.INSTANCE.transform.localPosition = Vector3.zero;
        HeroController.INSTANCE.transform.localRotation = Quaternion.identity;
        // The hero's local transform and the main camera's local rotation are zeroed, so both face
        // the heroPosition anchor's forward.
        GameCameraController.INSTANCE.mainCameraTrans.localRotation = Quaternion.identity;
        LogicRoot.helicopter.propellor.gameObject.SetActive(false);
        DoFinish();
    }

    public override void OnUpdate(float ftime, float fdeltaTime)
	{
		
	}
}
