/*
 * Moves in a straight line from its spawn point to the hit point at 4000 units per scaled second,
 * so 200 units take 0.05 s. It then applies HitEffect once and destroys itself on the next frame.
 * One of the SetTarget overloads must run first to set the endpoints and flight time. The Vector3
 * overload leaves target and targetNormal unchanged.
 */
using UnityEngine;
/// <summary>
/// 狙击枪子弹其他方案
/// </summary>
public class SniperBulletInjection : GunBulletBase
{
    public const float bulletSpeed = 4000f;
    private float timer;
    private float maxTime;
    private bool isArrived;

    private float distance;

    public override void SetTarget(RaycastHit hit)        //修改方向
    {
        target = hit.collider.gameObject;
        targetNormal = hit.normal;

        originalPos = this.transform.position;
        targetPos = hit.point;
        distance = Vector3.Distance(originalPos, targetPos);
        maxTime = distance / bulletSpeed;
        this.transform.LookAt(targetPos);
    }

    public override void SetTarget(Vector3 point)       //直接修改点
    {
        originalPos = this.transform.position;
        targetPos = point;
        distance = Vector3.Distance(originalPos, targetPos);
        maxTime = distance / bulletSpeed;
        this.transform.LookAt(targetPos);
    }

    private void Update()
    {
        // Destruction waits one frame after arrival, so the hit effects run while the object still
        // stands at the target.
        if (isArrived)
        {
            GameObject.DestroyImmediate(this.gameObject);
            return;
        }

        // timer is capped at maxTime so t ends at exactly 1 and the bullet stops on targetPos.
        timer = Mathf.Min(Time.deltaTime + timer, maxTime);

        float t = timer / maxTime;
        Vector3 newPos = Vector3.Lerp(originalPos, targetPos, t);          //真实位置
        this.transform.position = newPos;                                   //实时偏移为中心位置

        if (t >= 1.0f)
        {
            isArrived = true;
            HitEffect();
        }
    }
}
