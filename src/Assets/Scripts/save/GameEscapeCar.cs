/*
 * Drives a car forward at 4 units per second along its local z and, once 0.1 s has passed, feeds
 * random jolts to GameEscapeCarMove.
 */
using UnityEngine;

public class GameEscapeCar : MonoBehaviour
{
    
    public GameEscapeCarMove move;
    private float timer;
    /// <summary>
    /// Half-range of each random jolt per axis.
    /// </summary>
    private Vector3 _baseShake = new Vector3(0.17f, 0.35f, 0.17f);
    private float baseInterval = 0.1f;

    private Vector3 baseShake
    {
        get
        {
            return new Vector3(Random.Range(-_baseShake.x, _baseShake.x), Random.Range(-_baseShake.y, _baseShake.y), Random.Range(-_baseShake.z, _baseShake.z));
        }
    }

    private void Update()
    {
        this.transform.Translate(0.0f, 0.0f, Time.deltaTime * 4f);
        this.timer += Time.deltaTime;
        if (this.timer < this.baseInterval)
            return;
        this.move.ApplyForce(baseShake);
    }
}
