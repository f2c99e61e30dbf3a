/*
 * Drips items from one template in bursts: every 0.25 s of unscaled time one copy appears at a
 * random spot above the origin with a random 0.6 to 1.4 size in x and y, and after 15 copies it
 * waits 8 s from the last one before starting again.
 */
using UnityEngine;

/// <summary>
/// 免费金币掉落特效
/// </summary>
public class GoldBoomEffectFreeGold : MonoBehaviour {
    public Transform fbsampleTrans;
    //掉落频率
    private const float interval = 0.25f;
    private const int total = 15;
    private int count = 0;
    private float timer = 0;
    private float bigInterval = 8f;
    void Update()
    {
        timer += Time.unscaledDeltaTime;
        if (count >= total)
        {
            if (timer >= bigInterval)
            {
                // Resetting both starts the next burst, so the cycle repeats for as long as this
                // component runs.
                timer = 0;
                count = 0;
            }
            return;
        }

        if (timer >= interval)
        {
            timer = 0;
            Transform trans = Object.Instantiate(fbsampleTrans) as Transform;
            trans.parent = this.transform;
            trans.localPosition = Vector3.zero + new Vector3(Random.Range(-50f, 50f), Random.Range(100f, 200f), 0f);
            trans.localRotation = Quaternion.identity;
            float rand = Random.Range(0.6f, 1.4f);
            trans.localScale = new Vector3(rand, rand, 1);
            trans.gameObject.SetActive(true);

            count++;
        }
    }
}
