/*
 * Spawns groups of coin, silver and jewel items under this transform from templates set on the
 * component, each call cloning the chosen template count times and playing the coin sound once.
 * Overloads differ in where copies start: at this transform's origin, at a given world position,
 * at random points above the origin, or at the origin with a target handed to each
 * GoldBoomEffectItemTrace copy. No state is kept between calls, and a count of zero or less still
 * plays the sound.
 */
using UnityEngine;

/// <summary>
/// 掉落的物品
/// </summary>
public class GoldBoomEffect : MonoBehaviour
{
    /// <summary>
    /// sampleTrans, ssampleTrans and bsampleTrans feed Show, ShowSilver and ShowJewel in both
    /// overloads.
    /// </summary>
    public Transform sampleTrans;//金币
    public Transform ssampleTrans;//银币
    public Transform bsampleTrans;//宝石
    /// <summary>
    /// The f templates feed only the matching Fall methods.
    /// </summary>
    public Transform fsampleTrans;//金币
    public Transform fssampleTrans;//银币
    public Transform fbsampleTrans;//宝石

    /// <summary>
    /// Each t template must carry a GoldBoomEffectItemTrace, which the Trace methods fetch from
    /// every copy.
    /// </summary>
    public Transform tsampleTrans;//跟踪的金币
    public Transform tssampleTrans;//跟踪的银币

    //显示金币掉落
    public void Show(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Transform trans = Object.Instantiate(sampleTrans) as Transform;
            // Assigning parent keeps the world pose, so the local position, rotation and scale are
            // reset next to place the copy exactly at this transform's origin with its own
            // orientation and size.
            trans.parent = this.transform;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            trans.gameObject.SetActive(true);
        }
        // The sound plays once per call, after the loop, however many copies were made.
        AudioManager.INSTANCE.Play("Effect/coin_show");
    }
    //在指定位置生成金币掉落
    public void Show(int count, Vector3 pos)
    {
        for (int i = 0; i < count; i++)
        {
            Transform trans = Object.Instantiate(sampleTrans) as Transform;
            trans.parent = this.transform;
            // Setting the world position puts the copy on pos; then only local z is zeroed so it
            // sits in this transform's plane while keeping pos's x and y as seen from the parent.
            trans.position = pos;
            trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, 0f);
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            trans.gameObject.SetActive(true);
        }
        AudioManager.INSTANCE.Play("Effect/coin_show");
    }

    //显示银币掉落
    public void ShowSilver(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Transform trans = Object.Instantiate(ssampleTrans) as Transform;
            trans.parent = this.transform;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            trans.gameObject.SetActive(true);
        }
        AudioManager.INSTANCE.Play("Effect/coin_show");
    }
    //在指定位置显示银币掉落
    public void ShowSilver(int count, Vector3 pos)
    {
        for (int i = 0; i < count; i++)
        {
            Transform trans = Object.Instantiate(ssampleTrans) as Transform;
            trans.parent = this.transform;
            trans.position = pos;
            // Same placement as Show(count, pos), with the silver template.
            trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, 0f);
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            trans.gameObject.SetActive(true);
        }
        AudioManager.INSTANCE.Play("Effect/coin_show");
    }

    //显示宝石掉落
    public void ShowJewel(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Transform trans = Object.Instantiate(bsampleTrans) as Transform;
            trans.parent = this.transform;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            trans.gameObject.SetActive(true);
        }
        AudioManager.INSTANCE.Play("Effect/coin_show");
    }

    //指定位置显示宝石掉落
    public void ShowJewel(int count, Vector3 pos)
    {
        for (int i = 0; i < count; i++)
        {
            Transform trans = Object.Instantiate(bsampleTrans) as Transform;
            trans.parent = this.transform;
            trans.position = pos;
            trans.localPosition = new Vector3(trans.localPosition.x, trans.localPosition.y, 0f);
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            trans.gameObject.SetActive(true);
        }
        AudioManager.INSTANCE.Play("Effect/coin_show");
    }


    //显示金币掉落
    public void ShowGoldFall(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Transform trans = Object.Instantiate(fsampleTrans) as Transform;
            trans.parent = this.transform;
            // Each copy starts at its own random offset, x within ±400 and y 500 to 800 above the
            // origin in local units.
            trans.localPosition = Vector3.zero + new Vector3(Random.Range(-400f, 400f), Random.Range(500f, 800f), 0f);
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            trans.gameObject.SetActive(true);
        }
        AudioManager.INSTANCE.Play("Effect/coin_show");
    }

    //显示银币掉落
    public void ShowSilverFall(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Transform trans = Object.Instantiate(fssampleTrans) as Transform;
            trans.parent = this.transform;
            trans.localPosition = Vector3.zero + new Vector3(Random.Range(-400f, 400f), Random.Range(500f, 800f), 0f);
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            trans.gameObject.SetActive(true);
        }
        AudioManager.INSTANCE.Play("Effect/coin_show");
    }

    //显示宝石掉落
    public void ShowJewelFall(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Jewel copies use fbsampleTrans with the same spawn area as the gold and silver
            // falls.
            Transform trans = Object.Instantiate(fbsampleTrans) as Transform;
            trans.parent = this.transform;
            trans.localPosition = Vector3.zero + new Vector3(Random.Range(-400f, 400f), Random.Range(500f, 800f), 0f);
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            trans.gameObject.SetActive(true);
        }
        AudioManager.INSTANCE.Play("Effect/coin_show");
    }

    //跟踪掉落的金币
    public void ShowTrace(int count, Vector3 pos)
    {
        // The world target is turned into this transform's local space because the trace item
        // compares it with its own localPosition, which is relative to this same parent; z is
        // dropped because the item moves only in x and y.
        Vector3 newPos = this.transform.InverseTransformPoint(pos);
        newPos.z = 0;
        for (int i = 0; i < count; i++)
        {
            Transform trans = Object.Instantiate(tsampleTrans) as Transform;
            trans.parent = this.transform;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            // The target is set on each copy before it is activated, and all copies share the same
            // target.
            GoldBoomEffectItemTrace itemTrace = trans.GetComponent<GoldBoomEffectItemTrace>();
            itemTrace.SetTarget(newPos);
            trans.gameObject.SetActive(true);
        }
        AudioManager.INSTANCE.Play("Effect/coin_show");
    }
    //跟踪掉落的银币
    public void ShowSilverTrace(int count, Vector3 pos)
    {
        // Same conversion as ShowTrace, with the silver trace template.
        Vector3 newPos = this.transform.InverseTransformPoint(pos);
        newPos.z = 0;
        for (int i = 0; i < count; i++)
        {
            Transform trans = Object.Instantiate(tssampleTrans) as Transform;
            trans.parent = this.transform;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            GoldBoomEffectItemTrace itemTrace = trans.GetComponent<GoldBoomEffectItemTrace>();
            itemTrace.SetTarget(newPos);
            trans.gameObject.SetActive(true);
        }
        AudioManager.INSTANCE.Play("Effect/coin_show");
    }
}
