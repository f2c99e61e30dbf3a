/*
 * Moves a car body by an accumulated push that decays each frame, and eases its local offset back
 * toward zero. Every push is also forwarded to the camera.
 */
using UnityEngine;

public class GameEscapeCarMove : MonoBehaviour
{
    private float backBaseSpeed = 1f;
    private float backSpeedAdd = 5f;
    private Vector3 speed = Vector3.zero;
    private float resistance = 5f;

    /// <summary>
    /// Rotates the jolt into world space, adds it to the speed and sends it to the camera scaled by
    /// 100.
    /// </summary>
    public void ApplyForce(Vector3 force)
    {
        force = this.transform.rotation * force;
        this.speed += force;
        GameCameraController.INSTANCE.ApplyForce(force * 100f);
    }

    private void Update()
    {
        this.transform.Translate(this.speed * Time.deltaTime, Space.World);
        // Resistance takes 5 off every component per frame and each is floored at 0, so only
        // positive components remain, and only until they decay.
        this.speed = this.speed - Vector3.one * this.resistance;
        this.speed.x = Mathf.Max(0.0f, this.speed.x);
        this.speed.y = Mathf.Max(0.0f, this.speed.y);
        this.speed.z = Mathf.Max(0.0f, this.speed.z);
        Vector3 localPosition = this.transform.localPosition;
        localPosition.x = this.ApplyForce(localPosition.x);
        localPosition.y = this.ApplyForce(localPosition.y);
        localPosition.z = this.ApplyForce(localPosition.z);
        this.transform.localPosition = localPosition;
    }

    /// <summary>
    /// Moves one local coordinate toward zero at 1 + 5·|t| units per second; at t = 0.2 and a 0.02
    /// s frame it becomes 0.16. Zero is returned unchanged.
    /// </summary>
    private float ApplyForce(float t)
    {
        float num = this.backBaseSpeed + this.backSpeedAdd * Mathf.Abs(t);
        if (t > 0f)
        {
            t -= num * Time.deltaTime;
        }
        else
        {
            if (t >= 0f)
                return t;
            t += num * Time.deltaTime;
        }
        return t;
    }
}
