using UnityEngine;

/// <summary>
/// 受力后绕原始朝向摇晃（弹簧+阻尼），如被僵尸拍打的车
/// </summary>
public class GameCommonShakeRot : MonoBehaviour
{
    public float spring = 60f;
    public float damping = 6f;

    private Quaternion origRotation;
    private Vector3 angle;
    private Vector3 angularSpeed;

    void Awake()
    {
        origRotation = transform.localRotation;
    }

    // force: a push on the euler angles (degrees a second)
    public void AddForce(Vector3 force)
    {
        angularSpeed += force;
    }

    void Update()
    {
        angularSpeed += (-angle * spring - angularSpeed * damping) * Time.deltaTime;
        angle += angularSpeed * Time.deltaTime;
        transform.localRotation = origRotation * Quaternion.Euler(angle);
    }
}
