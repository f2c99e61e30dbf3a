/*
 * Turns this object about world Y at 30 degrees per second and switches to the next gun in
 * gunTrans every 12 seconds; Space toggles pause, which starts on.
 */
using UnityEngine;

public class GunCapture : MonoBehaviour 
{
    public Transform[] gunTrans;
    float timer = 0;
    int index = 0;

    bool pause = true;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            pause = !pause;
        }

        if (pause)
        {
            return;
        }

        timer += Time.deltaTime;
        transform.Rotate(new Vector3(0, Time.deltaTime * 30, 0), Space.World);

        if (timer >= 12)
        {
            timer = 0;

            gunTrans[index].gameObject.SetActive(false);
            // Wraps to the first gun after the last.
            index = (index + 1) % gunTrans.Length;
            gunTrans[index].gameObject.SetActive(true);
        }
    }
}
