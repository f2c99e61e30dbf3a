/*
 * Dashes the hero in a straight line to heroMovePosition with the navmesh agent off, adding screen
 * and shake effects. OnUpdateStart tweens the camera toward the target over 0.5 seconds. If a
 * navmesh point lies within 10 units of the target, it snaps the target there, disables the agent
 * and derives the dash time from distance and speed. OnUpdate waits 0.5 seconds, applies the
 * effects and control lock once, then interpolates the position until done. Finishing or ForceStop
 * restores the agent, effects and control.
 */
using UnityEngine;
using C_SCREEN_EFFECT;
[Category("Hero")]
public class HeroSpecialMoveNode : LogicNode
{
    public Vector3 heroMovePosition;
    public float speed = 10.0f;
    public const float ArriveDistance = 0.5f;
    public float moveDuration;

    /// <summary>
    /// timeCount measures dash progress against duration; timeCount1 counts the wait before the
    /// dash begins.
    /// </summary>
    private float timeCount;
    private float timeCount1;
    private Vector3 startPosition;
    private float duration;
    /// <summary>
    /// True from the moment the effects are pushed until they are popped, so ForceStop pops only
    /// what was applied.
    /// </summary>
    private bool isSpecailMove = false;

    public override void OnCreated()
    {
    }
    public override void OnUpdateStart()
    {
        Vector3 back = heroMovePosition - HeroController.INSTANCE.transform.position;
        // Height is dropped so the camera turns only in yaw toward the target.
        back.y = 0;

        GameObject cameraObj = GameCameraController.INSTANCE.mainCameraTrans.gameObject;
        TweenRotation rot = cameraObj.GetComponent<TweenRotation>();
        if (rot == null)
            rot = cameraObj.AddComponent<TweenRotation>();

        rot.from = cameraObj.transform.localEulerAngles;

        Vector3 lookAt = Quaternion.LookRotation(back) * Vector3.forward;

        Quaternion offset = Quaternion.LookRotation(lookAt);
        Quaternion localQuaternion = offset * Quaternion.Inverse(cameraObj.transform.parent.rotation);
                
        rot.to = localQuaternion.eulerAngles;
        rot.to.z = 0;
        rot.ResetStart();
        rot.ResetFactor();
        rot.duration = 0.5f;
        rot.method = UITweener.Method.EaseInOut;
        // No receiver is set; the node's own wait timer, not the tween, decides when the dash
        // starts.
        rot.eventReceiver = null;
        rot.Play(true);


        NavMeshHit hit;

        // If no navmesh point is found, startPosition, duration and timeCount keep their earlier
        // values and the agent stays enabled.
        if (NavMesh.SamplePosition(heroMovePosition, out hit, 10f, -1))
        {
            heroMovePosition = hit.position;
            // The sampled point lies on the navmesh surface, so the agent's baseOffset is added to
            // keep the hero at its usual height.
            heroMovePosition.y += HeroController.INSTANCE.agent.baseOffset;
            HeroController.INSTANCE.agent.enabled = false;
            startPosition = HeroController.INSTANCE.transform.position;
            // Example: 20 units at speed 10 gives a duration of 2 seconds.
            duration = Vector3.Distance(startPosition, heroMovePosition) / speed;
            timeCount = 0.0f;
        }

        timeCount1 = 0.0f;
        isSpecailMove = false;


    }

	public override void OnUpdate(float ftime, float fdeltaTime)
	{
        // The first 0.5 seconds, matching the camera tween, only accumulate time.
        if (timeCount1 < 0.5f)
        {
            timeCount1 += Time.deltaTime;
            return;
        }
        // The effects, control lock and shakes are started once, on the first frame after the
        // wait.
        if (!isSpecailMove)
        {
            isSpecailMove = true;
            ScreenEffect.INSTANCE.PushEffect(CEffect.HeroRun, 0.1f, 1.0f);
            ScreenEffect.INSTANCE.PlayHeroRunAirEffect(duration + 0.1f);
            GameMenu.INSTANCE.gameController.canControl = false;
            GameCameraController.INSTANCE.DisableMove();
            GameCameraController.INSTANCE.cameraShake.StartShake(0.1f, 0.1f, 0.2f, 0.05f, 2.0f);
            GameMenu.INSTANCE.camShake.StartShake(7.0f, 4f, 0f, 0.05f, 2.0f);
            GameCameraController.INSTANCE.gunShake.StartShake(0.015f, 0.015f, 0.01f, 0.05f, 2.0f);
        }
        


        timeCount += Time.deltaTime;
        // Clamp01 caps t at 1 so the hero never passes the target; 1 second into a 2 second dash,
        // t is 0.5 and the hero is halfway.
        float t = Mathf.Clamp01(timeCount / duration);
        HeroController.INSTANCE.transform.position = Vector3.Lerp(startPosition, heroMovePosition, t);

        if (t >= 1.0f)
        {
            
            // The node finishes first, then the agent, HeroRun effect, control and camera movement
            // are restored and the shakes stopped.
            DoFinish();
            HeroController.INSTANCE.agent.enabled = true;
            ScreenEffect.INSTANCE.PopEffect(CEffect.HeroRun, 0.1f, 1.0f);

            GameMenu.INSTANCE.gameController.canControl = true;
            GameCameraController.INSTANCE.EnableMove();
            GameCameraController.INSTANCE.cameraShake.StopShake(2.0f);
            GameMenu.INSTANCE.camShake.StopShake(2.0f);
            GameCameraController.INSTANCE.gunShake.StopShake(2.0f);
        }
	}

    public override void ForceStop()
    {
        // The agent is re-enabled even if the dash never began; effects and control are restored
        // only when isSpecailMove shows they were applied.
        HeroController.INSTANCE.agent.enabled = true;
        if (isSpecailMove)
        {
            isSpecailMove = false;
            ScreenEffect.INSTANCE.PopEffect(CEffect.HeroRun, 0.1f, 1.0f);

            GameMenu.INSTANCE.gameController.canControl = true;
            GameCameraController.INSTANCE.EnableMove();
            GameCameraController.INSTANCE.cameraShake.StopShake(2.0f);
            GameMenu.INSTANCE.camShake.StopShake(2.0f);
            GameCameraController.INSTANCE.gunShake.StopShake(2.0f);
        }
        base.ForceStop();
    }

}
