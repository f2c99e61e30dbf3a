/*
 * Moves this object down at 8 units per second and wraps it from local y -6 back to 6.
 */
using UnityEngine;

public class TestRain : MonoBehaviour 
{ 
    public static float timer = 0;

	void Update () 
	{
        Vector3 pos = transform.localPosition;
        pos.y -= Time.deltaTime * 8;
        if (pos.y <= -6)
        {
            pos.y = 6;
        }
        transform.localPosition = pos;
	}
}
