/*
 * Plays a scripted camera look: it freezes the hero and camera control, tweens the scene camera to
 * a set local pose, then tweens it back and restores control. Show starts the first tween pair,
 * and its rotation tween calls LookEnd by name when done. LookEnd starts the return pair, whose
 * rotation tween calls BackEnd, which fires the end delegate and destroys the item.
 */
using UnityEngine;

/// <summary>
/// 角色观看
/// </summary>
public class GameItemHeroLook : StgPrefabAbs
{
    public float lookDelay;
    private TweenPosition posTweener;
    private TweenRotation rotTweener;
    public Vector3 camPos = new Vector3(0, 3.3f, 0);
    public Vector3 camRot = new Vector3(0, 0, 0);
    public Vector3 camBackRot = new Vector3(0,0,0);
    private Transform camTrans;
    public float backDelay = 1;

    /// <summary>
    /// Reuses the camera's tween components, or adds them disabled so they cannot start before
    /// being configured. Both use scaled time and ease-in-out.
    /// </summary>
    private void CheckTweener()
    {
        GameObject ccGobj = GameCameraController.INSTANCE.sceneCamera.gameObject;
        posTweener = ccGobj.GetComponent<TweenPosition>();
        if (posTweener == null)
        {
            posTweener = ccGobj.AddComponent<TweenPosition>();
            posTweener.enabled = false;
        }
        rotTweener = ccGobj.GetComponent<TweenRotation>();
        if (rotTweener == null)
        {
            rotTweener = ccGobj.AddComponent<TweenRotation>();
            rotTweener.enabled = false;
        }
        posTweener.ignoreTimeScale = false;
        posTweener.method = UITweener.Method.EaseInOut;
        rotTweener.ignoreTimeScale = false;
        rotTweener.method = UITweener.Method.EaseInOut;
    }

    public override void Show()
    {
        float posTime = 1.5f;
        CheckTweener();
        // The movement agent is switched off and the weapon lowered so the hero stays still while
        // the camera is driven.
        HeroController.INSTANCE.agent.enabled = false;
        HeroController.INSTANCE.weaponController.nowWeapon.PutDown(false);
        GameCameraController.INSTANCE.cameraShake.StopShake();
        GameCameraController.INSTANCE.gunShake.StopShake();
        // Both running shakes are stopped first so the light shake started here is the only one
        // active.
        GameCameraController.INSTANCE.cameraShake.StartShake(0f, 0.03f, 0f, 2f);
        GameCameraController.INSTANCE.DisableMove();
        GameCameraController.INSTANCE.ExchangeCameraAngleYInverse();
        camTrans = GameCameraController.INSTANCE.sceneCamera.transform;
        posTweener.from = camTrans.localPosition;
        posTweener.to = camPos;
        posTweener.delay = lookDelay;
        posTweener.duration = posTime;
        // Each tween is reset before playing so the run starts from the pose just read off the
        // camera.
        posTweener.ResetFactor();
        posTweener.ResetStart();
        posTweener.Play(true);
        rotTweener.from = camTrans.localEulerAngles;
        rotTweener.to = camRot;
        rotTweener.delay = lookDelay;
        rotTweener.duration = posTime;
        rotTweener.ResetFactor();
        rotTweener.ResetStart();
        // Only the rotation tween reports completion. Both tweens share the same delay and
        // duration, so they finish together. The callback is found by method name, so renaming
        // LookEnd or BackEnd breaks the chain.
        rotTweener.eventReceiver = gameObject;
        rotTweener.callWhenFinished = "LookEnd";
        rotTweener.Play(true);
    }

    public void LookEnd()
    {
        AudioManager.INSTANCE.Play("Hero/shit");
        string weaponName = HeroController.INSTANCE.weaponController.nowWeapon.weaponName;
        AudioManager.INSTANCE.PlayIgnoreTimeScale("Gun/" + weaponName + "_Reload");
        posTweener.from = camTrans.localPosition;
        // The return position is fixed at (0, 3.3, 0), which matches the default camPos. The
        // return rotation comes from camBackRot.
        posTweener.to = new Vector3(0, 3.3f, 0);
        posTweener.delay = backDelay;
        posTweener.duration = 0.75f;
        posTweener.ResetFactor();
        posTweener.ResetStart();
        posTweener.Play(true);
        rotTweener.from = camTrans.localEulerAngles;
        rotTweener.to = camBackRot;
        rotTweener.delay = backDelay;
        rotTweener.duration = 0.75f;
        rotTweener.ResetFactor();
        rotTweener.ResetStart();
        rotTweener.eventReceiver = gameObject;
        rotTweener.callWhenFinished = "BackEnd";
        rotTweener.Play(true);
    }

    public void BackEnd()
    {
        // Ends the reload the weapon started and gives camera movement back before signalling the
        // end and removing this item.
        HeroController.INSTANCE.weaponController.nowWeapon.ReloadEnd();
        GameCameraController.INSTANCE.EnableMove();
        if (endDelegate != null)
        {
            endDelegate();
        }
        Destroy(gameObject);
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(transform.position + new Vector3(0, 1, 0), transform.position + new Vector3(0, 1, 0) + transform.forward * 5);
    }
}
