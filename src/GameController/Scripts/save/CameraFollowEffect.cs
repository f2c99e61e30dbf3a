/*
 * Temporary follow camera that flies toward a target in slowed time and hands control back to the
 * main and gun cameras.
 */
using UnityEngine;

public class CameraFollowEffect : MonoBehaviour
{
    public Transform target;
    private float t;
    private float timer;
    private Camera mainCam;
    private float speed;

    /// <summary>
    /// Sets the time scale and spawns a camera at the main camera's pose with its culling mask and
    /// FOV, tagged MainCamera. It tweens the FOV to 60 over 0.5 s and disables the main and gun
    /// cameras. The original camera is stored before the new one is tagged, so Stop re-enables that
    /// one.
    /// </summary>
    public static CameraFollowEffect Create(Transform target, float scale, float speed)
    {
       
        Time.timeScale = scale;
        GameObject gameObject = new GameObject("CameraFollow");
        CameraFollowEffect cameraFollowEffect = gameObject.AddComponent<CameraFollowEffect>();
        cameraFollowEffect.mainCam = Camera.main;
        cameraFollowEffect.speed = speed;
        cameraFollowEffect.target = target;
        gameObject.transform.position = Camera.main.transform.position;
        gameObject.transform.rotation = Camera.main.transform.rotation;
        Camera camera = gameObject.AddComponent<Camera>();
        camera.tag = "MainCamera";
        camera.cullingMask = cameraFollowEffect.mainCam.cullingMask;
        camera.fieldOfView = Camera.main.fieldOfView;
        TweenFOV tweenFov = gameObject.AddComponent<TweenFOV>();
        tweenFov.from = camera.fieldOfView;
        tweenFov.to = 60f;
        tweenFov.duration = 0.5f;
        tweenFov.Play(true);
        cameraFollowEffect.mainCam.enabled = false;
        GameCameraController.INSTANCE.gunCamera.enabled = false;
        return cameraFollowEffect;
    }

    private void Update()
    {
        // Once the target is gone, the camera drifts forward at a quarter of its speed for 0.2 s
        // of scaled time and then calls Stop.
        if (this.target == null)
        {
            this.transform.Translate(this.transform.forward * Time.deltaTime * this.speed / 4f, Space.World);
            this.timer += Time.deltaTime;
            if (this.timer < 0.2f)
                return;
            this.Stop();
        }
        else
        {
            // t grows by 2 per scaled second, so the turn toward the target is complete after 0.5
            // s.
            this.t += Time.deltaTime * 2f;
            Quaternion quaternion = Quaternion.LookRotation(this.target.position - this.transform.position);
            this.transform.rotation = Quaternion.Slerp(this.transform.rotation, quaternion, this.t);
            this.transform.Translate((this.target.position - this.transform.position).normalized * Time.deltaTime * this.speed, Space.World);
        }
    }

    /// <summary>
    /// Restores normal time, re-enables the original cameras and destroys this object immediately.
    /// </summary>
    public void Stop()
    {
        Time.timeScale = 1f;
        this.mainCam.enabled = true;
        this.gameObject.GetComponent<Camera>().enabled = false;
        GameCameraController.INSTANCE.gunCamera.enabled = true;
        Object.DestroyImmediate((Object)this.gameObject);
    }
}
