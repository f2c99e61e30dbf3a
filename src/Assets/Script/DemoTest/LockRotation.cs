/*
 * Each frame, overwrites the locked Euler axes of this object's rotation with the matching values
 * from angles and leaves unlocked axes as they are.
 */
using UnityEngine;

public class LockRotation : MonoBehaviour 
{
    public Vector3 angles;

    public bool lockX;
    public bool lockY;
    public bool lockZ;

    void Update()
    {
        Vector3 angle = transform.eulerAngles;

        if (lockX)
        {
            angle.x = angles.x;
        }
        if (lockY)
        {
            angle.y = angles.y;
        }
        if (lockZ)
        {
            angle.z = angles.z;
        }

        transform.eulerAngles = angle;
    }
}
