/*
 * Turns the main camera to face lookTarget from the hero's position with a 0.5 second ease-in-out
 * TweenRotation. Completion is timed separately: OnUpdate adds delta time and finishes once more
 * than 0.5 seconds have passed, resetting the timer.
 */
using UnityEngine;

[Category("Hero")]
public class HeroRotateNode : LogicNode
{
    public Vector3 lookTarget;

    public override void OnUpdateStart()
    {
        GameObject cameraObj = GameCameraController.INSTANCE.mainCameraTrans.gameObject;
        TweenRotation rot = cameraObj.GetComponent<TweenRotation>();
        // An existing TweenRotation on the camera is reused; one is added only when absent.
        if (rot == null)
            rot = cameraObj.AddComponent<TweenRotation>();

        rot.from = cameraObj.transform.localEulerAngles;
        Vector3 back = lookTarget - HeroController.INSTANCE.transform.position;
        Quaternion offset = Quaternion.LookRotation(back);
        Quaternion localQuaternion = offset * Quaternion.Inverse(cameraObj.transform.parent.rotation);
        rot.to = localQuaternion.eulerAngles;
        // Roll is zeroed so the turn changes only pitch and yaw.
        rot.to.z = 0;
        rot.ResetStart();
        rot.ResetFactor();
        rot.duration = 0.5f;
        rot.method = UITweener.Method.EaseInOut;
        rot.eventReceiver = this.gameObject;
        rot.Play(true);
    }
    public override void OnUpdate(float ftime, float fdeltaTime)
    {
        timer += fdeltaTime;
        if (timer > 0.5f)
        {
            timer = 0.0f;
            DoFinish();
        }
    }
}
