/*
 * Walks the hero to heroMovePosition with the NavMeshAgent while keeping the scene camera's yaw
 * tied to the hero's turning. OnUpdateStart either swaps the camera angle or turns hero and camera
 * toward the first path leg. It then releases aim, sets destination and speed, and blocks item
 * use. OnUpdate feeds each frame's hero yaw change into the scene camera and calls Arrive once the
 * flat distance is within ArriveDistance. Arrive and ForceStop undo the run state, and Arrive can
 * also tween the main camera to heroMoveRotation.
 */
using UnityEngine;

[Category("Hero")]
public class HeroMoveNode : LogicNode
{
    public Vector3 target = Vector3.zero;
    public Vector3 heroMovePosition;
    public Vector3 heroMoveRotation;
    public float speed = 10.0f;
    /// <summary>
    /// Horizontal distance at which the hero counts as arrived.
    /// </summary>
    public const float ArriveDistance = 0.5f;
    public bool isBack = false;
    public bool isRun = false;
    public bool isStartChangeRot = false;
    public bool isEndChangeRot = false;
    public bool isRuningChangeRot = false;

    //从摄像机换算出来的方向  保持y值一样，跑路的时候 需要对摄像机进行一定的调整
    private Vector3 sceneCamRot;
    /// <summary>
    /// Hero yaw from the previous frame; OnUpdate subtracts it from the current yaw to get the
    /// per-frame turn.
    /// </summary>
    private float preheroYRotate;
    public bool notifyZombie = true;

    public override void OnCreated()
    {
    }
    public override void OnUpdateStart()
    {

        if (isStartChangeRot)
        {
            if (isBack)
            {
                GameCameraController.INSTANCE.ExchangeCameraAngleY180();
            }
            else
            {
                GameCameraController.INSTANCE.ExchangeCameraAngleY();
            }
        }
        else
        {
            // Without a start swap, the hero is turned to face the first leg of the navmesh path,
            // and the scene camera is turned back by the same yaw so the view does not jump with
            // the hero.
            NavMeshPath path = new NavMeshPath();

            if (NavMesh.CalculatePath(HeroController.INSTANCE.transform.position, heroMovePosition, -1, path))
            {
                // corners[0] is the path start and corners[1] the next waypoint; at least two
                // corners are needed to form the first leg's direction.
                if (path.corners.Length >= 2)
                {
                    Vector3 transformRotation = path.corners[1] - path.corners[0];

                    Vector3 worldRotation = Quaternion.LookRotation(transformRotation).eulerAngles;

                    sceneCamRot = GameCameraController.INSTANCE.sceneCamera.transform.localEulerAngles;

                    var heroEuler = HeroController.INSTANCE.transform.localEulerAngles;

                    // Example: path heading yaw 90 and hero yaw 30 give offsetY 60; the hero snaps
                    // to 90 and the scene camera's local yaw drops by 60.
                    float offsetY = worldRotation.y - heroEuler.y;

                    heroEuler.y = worldRotation.y;

                    sceneCamRot.y -= offsetY;

                    GameCameraController.INSTANCE.sceneCamera.transform.localEulerAngles = sceneCamRot;
                    HeroController.INSTANCE.transform.localEulerAngles = heroEuler;

                    preheroYRotate = heroEuler.y;
                }
            }
        }
        // Read back from the transform on every branch, giving OnUpdate its starting yaw for
        // per-frame deltas.
        preheroYRotate = HeroController.INSTANCE.transform.localEulerAngles.y;

        //先发送取消端枪的消息
        if (HeroController.INSTANCE.weaponController.nowWeapon != null)
        {
            HeroController.INSTANCE.weaponController.nowWeapon.SendMessage("ReleaseAim"
                , SendMessageOptions.DontRequireReceiver);
        }

        HeroController.INSTANCE.agent.SetDestination(heroMovePosition);

        // The agent speed is set to speed either way; isRun only adds the weapon run pose and a
        // camera shake.
        if (isRun)
        {
            HeroController.INSTANCE.agent.speed = speed;
            if (HeroController.INSTANCE.weaponController.nowWeapon != null)
            {
                HeroController.INSTANCE.weaponController.nowWeapon.SetRun();
            }
            GameCameraController.INSTANCE.cameraShake.StartShake(0.0f, 0.05f, 0.0f, 0.45f);

        }
        else
            HeroController.INSTANCE.agent.speed = speed;
        GameSlowMotion.INSTANCE.Clear();
        GameMenu.INSTANCE.gameController.canControlItem = false;//禁止操作装备
    }

    /// <summary>
    /// Ignores height: the hero's y is replaced by the target's, so only horizontal separation
    /// counts against ArriveDistance.
    /// </summary>
    private float Distance
    {
        get
        {
            Vector3 tempHeroPosition = HeroController.INSTANCE.transform.position;
            tempHeroPosition.y = heroMovePosition.y;
            return Vector3.Distance(tempHeroPosition, heroMovePosition);
        }
    }

    public override void OnUpdate(float ftime, float fdeltaTime)
    {
        // When isRuningChangeRot is set, the scene camera is not counter-rotated during the walk.
        if (isRuningChangeRot)
        {
        }
        else
        {
            // Counter-rotates the scene camera by the hero's yaw change since the last frame; if
            // the agent turns the hero from 10 to 25, offsetY is 15 and the camera's local yaw
            // drops by 15.
            var euler = HeroController.INSTANCE.transform.localEulerAngles;

            var y = euler.y;
            var offsetY = y - preheroYRotate;
            preheroYRotate = y;

            sceneCamRot = GameCameraController.INSTANCE.sceneCamera.transform.localEulerAngles;
            sceneCamRot.y -= offsetY;

            GameCameraController.INSTANCE.sceneCamera.transform.localEulerAngles = sceneCamRot;
        }
        if (Distance <= ArriveDistance)
        {
            Arrive();
        }
    }

    /// <summary>
    /// Only an active node stops the agent, run pose and shakes and restores item control; unlike
    /// Arrive, it does not call DoFinish or tween the camera.
    /// </summary>
    public override void ForceStop()
    {
        if(isActive)
        {
            HeroController.INSTANCE.agent.Stop();
            if (HeroController.INSTANCE.weaponController.nowWeapon != null)
                HeroController.INSTANCE.weaponController.nowWeapon.ReleaseRun();
            GameCameraController.INSTANCE.cameraShake.StopShake();
            GameCameraController.INSTANCE.gunShake.StopShake();
        
            GameMenu.INSTANCE.gameController.canControlItem = true;
        }
        base.ForceStop();
    }

    void Arrive()
    {
        HeroController.INSTANCE.agent.Stop();
        if (HeroController.INSTANCE.weaponController.nowWeapon != null)
            HeroController.INSTANCE.weaponController.nowWeapon.ReleaseRun();
        GameCameraController.INSTANCE.cameraShake.StopShake();
        GameCameraController.INSTANCE.gunShake.StopShake();

        GameMenu.INSTANCE.gameController.canControlItem = true;
        // The node is finished before the optional camera tween starts, so the 0.5 second turn
        // plays out after the node has completed.
        DoFinish();
        if (isEndChangeRot)
        {
            GameObject cameraObj = GameCameraController.INSTANCE.mainCameraTrans.gameObject;
            TweenRotation rot = cameraObj.GetComponent<TweenRotation>();
            if (rot == null)
                rot = cameraObj.AddComponent<TweenRotation>();
            rot.from = cameraObj.transform.localEulerAngles;
            // The target facing is built in world space from heroMoveRotation, then combined with
            // the inverse of the camera parent's rotation to get the tween's local target.
            Vector3 lookAt = Quaternion.Euler(heroMoveRotation) * Vector3.forward;
            Quaternion offset = Quaternion.LookRotation(lookAt);
            Quaternion localQuaternion = offset * Quaternion.Inverse(cameraObj.transform.parent.rotation);
            rot.to = localQuaternion.eulerAngles;
            // Roll is zeroed so the turn changes only pitch and yaw.
            rot.to.z = 0;
            rot.ResetStart();
            rot.ResetFactor();
            rot.duration = 0.5f;
            rot.method = UITweener.Method.EaseInOut;
            // When the tween ends, it sends TweenRotEnd to this node's GameObject.
            rot.eventReceiver = this.gameObject;
            rot.callWhenFinished = "TweenRotEnd";
            rot.Play(true);
        }
    }
}
