/*
 * Spawns a burst of copies of one template under a parent and removes the whole burst after two
 * seconds; Show creates it from a prefab and passes the copy count that Start reads.
 */
using UnityEngine;

public class GameUIGoldBoomEffect : MonoBehaviour {

    public Transform sampleTrans;//样本

    private int count = 5;//掉落数量

    /// <summary>
    /// 静态方法调用：生成掉落特效
    /// </summary>
    /// <param name="parent">父对象</param>
    /// <param name="count">数量</param>
    /// <param name="offset">偏移量</param>
    public static void Show(Transform parent, int count, Vector3 offset){
        //实例化：掉落特效
        Transform trans = Object.Instantiate(PrefabResources.Get("UI/GameUIGoldBoomEffect")) as Transform;
        //设置父对象
        trans.parent = parent;
        //偏移量
        trans.localPosition = offset;
        trans.localRotation = Quaternion.identity;
        //缩放比
        trans.localScale = new Vector3(0.6f,0.6f,0.6f);
        trans.gameObject.SetActive(true);
        //实例化掉落特效：播放数量
        trans.GetComponent<GameUIGoldBoomEffect>().count = count;
        AudioManager.INSTANCE.Play("Effect/coin_show");
    }

    void Start()
    {
        for (int i = 0; i < count; i++)
        {
            Transform trans = Object.Instantiate(sampleTrans) as Transform;
            trans.parent = this.transform;
            trans.localPosition = Vector3.zero;
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;
            trans.gameObject.SetActive(true);
        }
        // Children go with this object, so this timer ends the whole burst.
        Destroy(this.gameObject, 2f);
    }
}
